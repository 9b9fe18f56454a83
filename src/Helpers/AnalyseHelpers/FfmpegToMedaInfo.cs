/*
 * Rewrites fields of a technical-info object in place, turning short media names into another
 * form: language lists become comma-separated two-letter uppercase codes, common framerates get
 * three decimals, and a few codec ids are renamed. Converter is the only entry point and calls one
 * private mapper per field. Each mapper returns its input unchanged when no case matches.
 */
using Assets.Scripts.Helpers;
using Assets.Scripts.Helpers.BrowsingHelpers;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    internal static class FfmpegToMedaInfo
    {
        /// <summary>
        /// Built once, when the class is first used, and searched linearly by ConvertLanguage for
        /// every part that has no fixed mapping.
        /// </summary>
        private static readonly CultureInfo[] AllCultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

        /// <summary>
        /// Changes the passed object directly and does nothing for null. Audio languages and
        /// subtitles go through the same language conversion.
        /// </summary>
        public static void Converter(Renvetec.Api.Common.TechnicalInfo info)
        {
            if (info == null)
            {
                return;
            }

            info.AudioLanguages = ConvertLanguage(info.AudioLanguages);
            info.VideoFramerate = ConvertVideoFramerate(info.VideoFramerate);
            info.VideoCodec = ConvertVideoCodec(info.VideoCodec);
            info.AudioCodec = ConvertAudioCodec(info.AudioCodec);
            info.Subtitles = ConvertLanguage(info.Subtitles);
        }

        private static string ConvertLanguage(string language)
        {
            if (language == null)
            {
                return null;
            }

            // Uppercasing first means every switch case and every two-letter part is compared in
            // uppercase.
            language = language.ToUpperInvariant();
            var items = new List<string>();
            // Commas and spaces both separate codes and empty pieces are dropped. For example,
            // "eng, fre" gives "ENG" and "FRE", which become "EN, FR".
            var parts = language.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                // Any two-character part is kept as it is, without checking that it is a real
                // language code.
                if (part.Length == 2)
                {
                    items.Add(part);
                }
                else
                {
                    switch (part)
                    {
                        case "FRE":
                            items.Add("FR");
                            break;
                        case "ENG":
                            items.Add("EN");
                            break;
                        default:
                            // Matches either the culture's three-letter ISO name or its culture
                            // name, ignoring case, and the first hit wins. A part with no match is
                            // dropped silently, so input with only unknown codes yields an empty
                            // string rather than null.
                            var culture = AllCultures.FirstOrDefault(ci => string.Equals(ci.ThreeLetterISOLanguageName, part, StringComparison.OrdinalIgnoreCase) || string.Equals(ci.ToString(), part, StringComparison.OrdinalIgnoreCase));
                            if (culture != null)
                            {
                                items.Add(culture.TwoLetterISOLanguageName.ToUpperInvariant());
                            }

                            break;
                    }
                }
            }

            return String.Join(", ", items.ToArray());
        }

        /// <summary>
        /// "23.98" becomes "23.976", and "25" and "24" gain ".000". Any other value, including
        /// null, is returned unchanged.
        /// </summary>
        private static string ConvertVideoFramerate(string videoFramerate)
        {
            switch (videoFramerate)
            {
                case "25":
                    videoFramerate = "25.000";
                    break;
                case "23.98":
                    videoFramerate = "23.976";
                    break;
                case "24":
                    videoFramerate = "24.000";
                    break;
            }

            return videoFramerate;
        }

        /// <summary>
        /// Only the exact lowercase "h264" is renamed. The match is case-sensitive.
        /// </summary>
        private static string ConvertVideoCodec(string codecVideo)
        {
            switch (codecVideo)
            {
                case "h264":
                    codecVideo = "AVC";
                    break;
            }

            return codecVideo;
        }

        /// <summary>
        /// The match is case-sensitive, so "AC3" or "vorbis" are returned unchanged.
        /// </summary>
        private static string ConvertAudioCodec(string codecAudio)
        {
            switch (codecAudio)
            {
                case "mp3":
                    codecAudio = "MP3";
                    break;
                case "aac":
                    codecAudio = "AAC";
                    break;
                case "ac3":
                    codecAudio = "Dolby Digital";
                    break;
                case "Vorbis":
                    codecAudio = "Dolby Digital";
                    break;
                case "DTS":
                    codecAudio = "DTS-HD MA";
                    break;
            }

            return codecAudio;
        }
    }
}
