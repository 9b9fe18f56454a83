/*
 * Maps media technical info (audio codec, container, channel layout) to theme logo sprite paths.
 * Each raw value is normalized by SplitAndCleanup. It is then tested against the matching
 * MediaDictionary list with TechnicalLogo.Match, and the first hit's sprite name is appended to a
 * per-category folder. A missing value, no match or a match without a sprite name gives null. For
 * audio, GetBestAudioCodecMatch first joins a DTS codec with its cleaned profile.
 */
using System;
using System.Linq;
using Assets.Scripts.Components.EditMedia;
using Renvetec.Api.Common;

namespace Assets.Scripts.Business
{
    public static class Converter
    {
        /// <summary>
        /// Lowercases the text and removes spaces, hyphens and underscores, then keeps only the
        /// text before the first '/'. For example, "DTS-HD MA/Core" becomes "dtshdma/core" and then
        /// "dtshdma". Null or empty input gives null.
        /// </summary>
        public static string SplitAndCleanup(this string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return null;
            }

            name = name.ToLowerInvariant();
            name = name.Replace(" ", String.Empty);
            name = name.Replace("-", String.Empty);
            name = name.Replace("_", String.Empty);
            name = name.Split('/').First();

            return name;
        }

        private static string GetImagePathForAudioCodec(TechnicalInfo technicalInfo)
        {
            // The various audiocodecs are converted
            string name = GetBestAudioCodecMatch(technicalInfo.AudioCodec, technicalInfo.AudioFormatProfile);
            name = SplitAndCleanup(name);

            if (name == null)
            {
                return null;
            }

            // We retrieve the corresponding technicalLogo from media dictionnary
            TechnicalLogo convertedTechnicalLogo = MediaDictionary.CodecAudioList.Values.FirstOrDefault(k => k.Match(name));
            if (convertedTechnicalLogo == null || convertedTechnicalLogo.SpriteName == null)
            {
                return null;
            }

            return "component/Themes/Logos/AudioCodec/" + convertedTechnicalLogo.SpriteName;
        }

        private static string GetImagePathForContainer(TechnicalInfo technicalInfo)
        {
            string name = SplitAndCleanup(technicalInfo.Container);

            if (name == null)
            {
                return null;
            }

            // We retrieve the corresponding technicalLogo from media dictionnary
            TechnicalLogo convertedTechnicalLogo = MediaDictionary.ContainerList.Values.FirstOrDefault(k => k.Match(name));
            if (convertedTechnicalLogo == null || convertedTechnicalLogo.SpriteName == null)
            {
                return null;
            }

            return "component/Themes/Logos/Container/" + convertedTechnicalLogo.SpriteName;
        }

        private static string GetImagePathForAudioChannels(TechnicalInfo technicalInfo)
        {
            string name = SplitAndCleanup(technicalInfo.AudioChannels);

            if (name == null)
            {
                return null;
            }

            // We retrieve the corresponding technicalLogo from media dictionnary
            TechnicalLogo convertedTechnicalLogo = MediaDictionary.ChannelsList.Values.FirstOrDefault(k => k.Match(name));
            if (convertedTechnicalLogo == null || convertedTechnicalLogo.SpriteName == null)
            {
                return null;
            }

            return "component/Themes/Logos/AudioChannels/" + convertedTechnicalLogo.SpriteName;
        }

        /// <summary>
        /// A profile is used only when the cleaned format is "dts". For example, "DTS" with profile
        /// "MA / Core" becomes "dts" + "ma" = "dtsma". "AAC" with profile "LC" stays "aac", and an
        /// empty profile returns the cleaned format unchanged.
        /// </summary>
        public static string GetBestAudioCodecMatch(string format, string formatProfile)
        {
            var newFormat = SplitAndCleanup(format);

            if (newFormat == null)
            {
                return null;
            }

            // Most of the time we only need to return what we have
            if (String.IsNullOrEmpty(formatProfile))
            {
                return newFormat;
            }

            // But if there is a FormatProfile (specially for DTS) we need to split it too
            // and we assemble 2 pieces if it's the case
            switch (newFormat)
            {
                case "dts":
                    var newFormatProfile = SplitAndCleanup(formatProfile);
                    return String.Format("{0}{1}", newFormat, newFormatProfile);
                default:
                    return newFormat;
            }
        }
    }
}
