/*
 * Strips listed exclusion words from media titles. The word list is a static field shared by every
 * instance. InitExclusionList replaces that list and sets this instance's mode, and
 * AddExclusionList appends unique words; one of them must run before CleanMovieTitle. Cleaning
 * turns dots, dashes and underscores into spaces. It then either removes each bracketed or
 * space-delimited exclusion or, in first-find mode, cuts the title at the earliest one, and
 * finally collapses runs of whitespace.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Assets.Scripts.Components.RescrapView
{
    class TitleCleaner
    {
        private static List<string> _exclusionDictionnary;

        #region cleanMovieTitle

        private bool _isExcludeAtFirstFind;

        public string CleanMovieTitle(string movieTitle)
        {
            // A null title returns null.
            if (movieTitle == null) return null;

            movieTitle = movieTitle.Replace(".", " ");
            movieTitle = movieTitle.Replace("-", " ");
            movieTitle = movieTitle.Replace("_", " ");

            string pattern;
            // Matches a run of two to four whitespace characters, and each match is replaced by
            // one space.
            Regex regex = new Regex(@"\s?\s{2,}?\s?");

            int lowestIndex = movieTitle.Length;

            foreach (string exclusion in _exclusionDictionnary)
            {

                // An exclusion matches when wrapped in square or round brackets, such as [720p] or
                // ( 720p ), or when it follows whitespace and is followed by whitespace or the
                // end. Each word is inserted into the pattern as regex text.
                pattern = @"(((\[)\s?\b)|(\(\s?\b))(" + exclusion + @")((\s?\)|(\s?\]))))|(\s" + exclusion + @"(\s|$))";
                Regex replaceRegex = new Regex(pattern, RegexOptions.IgnoreCase);

                if (replaceRegex.Match(movieTitle).Success)
                {
                    int exclusionIndex = movieTitle.IndexOf(replaceRegex.Match(movieTitle).Value);


                    // In first-find mode the title is cut at the earliest match across all words;
                    // for example, Movie 2010 720p with 2010 and 720p excluded keeps Movie. In the
                    // other mode every match becomes a space, and later words are searched in the
                    // reduced title.
                    if (_isExcludeAtFirstFind)
                    {
                        if (lowestIndex > exclusionIndex) { 
                            lowestIndex = exclusionIndex;
                        }
                    }
                    else
                    {
                        movieTitle = replaceRegex.Replace(movieTitle, " ");
                    }
                }
            }

            if (_isExcludeAtFirstFind)
            {
                return regex.Replace(movieTitle.Remove(lowestIndex, movieTitle.Length - lowestIndex).Trim(), " "); 
            }
            return regex.Replace(movieTitle.Trim(), " ");
        }
        #endregion

        public void AddExclusionList(string excludedWords)
        {
            if (_exclusionDictionnary == null)
            {
                _exclusionDictionnary = new List<string>();
            }

            if (!string.IsNullOrEmpty(excludedWords))
            {
                // Splits on single spaces, strips brackets and skips empty or duplicate words. For
                // example, [720p] x264 720p adds 720p and x264.
                string[] exludedWordsArray = excludedWords.Split(' ');

                foreach (string excludedWord in exludedWordsArray)
                {
                    string excludedWordClean = excludedWord.Replace("[", string.Empty).Replace("]", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty);
                    if (!string.IsNullOrEmpty(excludedWordClean) && !_exclusionDictionnary.Contains(excludedWordClean))
                    {
                        _exclusionDictionnary.Add(excludedWordClean);
                    }
                }
            }
        }

        public void InitExclusionList(string excludedWords, bool isExcludeAtFirstFind)
        {
            _isExcludeAtFirstFind = isExcludeAtFirstFind;
            _exclusionDictionnary = new List<string>();
            AddExclusionList(excludedWords);
        }
    }
}
