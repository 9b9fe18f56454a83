/*
 * Maps free-form media descriptions to a fixed set of display names for ratio, frame rate,
 * container, resolution, audio and video codec, and channels. Each list is a dictionary of
 * TechnicalLogo entries keyed by FriendlyName and built during static initialization.
 * GetBestOrDefault cleans the incoming name with SplitAndCleanup and returns the FriendlyName of
 * the first entry whose Match accepts it. If no entry matches, it returns the input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Components.EditMedia
{
  /// <summary>
  /// One entry of a lookup list: a display name, a sprite name and alias tags that all resolve to
  /// that display name.
  /// </summary>
  public class TechnicalLogo
  {
    public string FriendlyName;
    public string SpriteName;

    /// <summary>
    /// Array of the different tags that can reference this logo (i.e. : [Dolby Digital, dolbydigital, dolbydig...] --> "dolby-digital")
    /// </summary>
    public string[] Tags;

    /// <summary>
    /// Tags comes from params, so a call with no aliases stores an empty array rather than null.
    /// </summary>
    public static TechnicalLogo Create(string friendlyName, string sprite, params string[] tags)
    {
      return new TechnicalLogo() {FriendlyName = friendlyName, SpriteName = sprite, Tags = tags};
    }

    public override string ToString()
    {
      return FriendlyName;
    }

    /// <summary>
    /// Expects a name already passed through SplitAndCleanup, as GetBestOrDefault provides. Tags
    /// are compared exactly, without cleanup, so an alias only matches if it is written in that
    /// cleaned form.
    /// </summary>
    public bool Match(string name)
    {
      if (Tags != null && Tags.Contains(name))
        return true;
      // Both sides go through the same cleanup, so FriendlyName and SpriteName can keep their
      // display spelling and still match.
      if (FriendlyName.SplitAndCleanup() == name || SpriteName.SplitAndCleanup() == name)
        return true;
      return false;
    }
  }

  public static class MediaDictionary
  {
    /// <summary>
    /// Returns "" for null, the FriendlyName of the first matching entry, or otherwise the name
    /// exactly as given, not cleaned. Example: "25 Hz" against FramerateList cleans to the same
    /// text as that entry's FriendlyName and returns "25 Hz", unless an earlier entry also matches.
    /// An unknown "foo" comes back as "foo".
    /// </summary>
    public static string GetBestOrDefault(Dictionary<string, TechnicalLogo> list, string name)
    {
      if (name == null) return string.Empty;

      // The first match wins, so when two entries accept the same cleaned text, the dictionary's
      // enumeration order decides.
      var bestGuess = list.Values.FirstOrDefault(k => k.Match(name.SplitAndCleanup()));
      if (bestGuess != null)
        return bestGuess.FriendlyName;
      return name;
    }

    /// <summary>
    /// ToDictionary throws on a duplicate key, so each FriendlyName within a list must be unique or
    /// static initialization fails. These ratio entries carry no tags.
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> RatioList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("1.33:1", null),
            TechnicalLogo.Create("1.66:1", null),
            TechnicalLogo.Create("1.78:1", null),
            TechnicalLogo.Create("1.85:1", null),
            TechnicalLogo.Create("2.35:1", null),
            TechnicalLogo.Create("2.40:1", null),
    }.ToDictionary(k => k.FriendlyName, k => k);

    /// <summary>
    /// The tags hold decimal spellings of each rate, so a cleaned input equal to "24" or "24.000"
    /// resolves to "24 Hz".
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> FramerateList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("23.976 Hz"   , "23-976-hz"   , "23.97"     , "23.976"),
            TechnicalLogo.Create("24 Hz"       , "24-000-hz"   , "24"        , "24.00"    , "24.000"),
            TechnicalLogo.Create("25 Hz"       , "25-000-hz"   , "25"        , "25.00"    , "25.000"),
            TechnicalLogo.Create("29.97 Hz"    , "29-97-hz"    , "29.97"     , "29.970"),
            TechnicalLogo.Create("50 Hz"       , "50-000-hz"   , "50"        , "50.00"    , "50.000"),
            TechnicalLogo.Create("59.94 Hz"    , "59-94-hz"    , "59.94"     , "59.940"),
            TechnicalLogo.Create("60 Hz"       , "60-000-hz"   , "60"        , "60.00"    , "60.000"),
    }.ToDictionary(k => k.FriendlyName, k => k);

    /// <summary>
    /// DVD lists "dvd" both as its sprite and as a tag; the repeat has no effect on Contains. A
    /// "m2ts" input resolves to "Blu-ray".
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> ContainerList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("AVI"         , "avi"         ),
            TechnicalLogo.Create("Blu-ray"     , "blu-ray"     , "m2ts"      , "bluray"),
            TechnicalLogo.Create("Blu-ray 3D"  , "blu-ray-3d"  ),
            TechnicalLogo.Create("DivX"        , "divx"        ),
            TechnicalLogo.Create("DVD"         , "dvd"         , "vob"       , "dvd"),
            TechnicalLogo.Create("HD DVD"      , "hd-dvd"      , "hddvd"),
            TechnicalLogo.Create("MKV"         , "mkv"         ),
            TechnicalLogo.Create("MOV"         , "mov"         ),
            TechnicalLogo.Create("MP4"         , "mp4"         ),
    }.ToDictionary(k => k.FriendlyName, k => k);

    /// <summary>
    /// Matching compares whole strings, not prefixes, so "1080" needs its own tag to reach "1080p".
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> ResolutionList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("UHD"         , "uhd"         ),
            TechnicalLogo.Create("4K HDR"      , "4k-hdr"      , "4khdr"     ),
            TechnicalLogo.Create("4K"          , "4k"          ),
            TechnicalLogo.Create("1080p"       , "1080p"       , "1080"        ),
            TechnicalLogo.Create("1080i"       , "1080i"       ),
            TechnicalLogo.Create("720p"        , "720p"        , "720"        ),
            TechnicalLogo.Create("SD"          , "sd"          ),
            TechnicalLogo.Create("PAL"         , "720x576"     , "pal"         ),
            TechnicalLogo.Create("NTSC"        , "720x480-640x480"      , "ntsc"        ),
    }.ToDictionary(k => k.FriendlyName, k => k);


    /// <summary>
    /// Several aliases lead to one display name; for example, "eac3" and "dd+" both give "Dolby
    /// Digital Plus".
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> CodecAudioList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("AAC"               , "aac"),
            TechnicalLogo.Create("Dolby Atmos"       , "dolby-atmos"       , "dolbyatmos"       , "atmos"            ),
            TechnicalLogo.Create("Dolby Digital"     , "dolby-digital"     , "ac3"              , "dolbydigital"                ),
            TechnicalLogo.Create("Dolby Digital Ex"  , "dolby-digital-ex"  , "dolbydigitalex"    ),
            TechnicalLogo.Create("Dolby Digital Plus", "dolby-digital-plus", "dd+"              , "eac3"             , "dolbydigitalplus"               ),
            TechnicalLogo.Create("Dolby Digital TrueHD", "dolby-truehd"    , "truehd"           , "dolbytruehd"      , "dolbydigitaltruehd"                ),
            TechnicalLogo.Create("DTS"               , "dts"               ),
            TechnicalLogo.Create("DTS-ES"            , "dts-es"            , "dtses"          ),
            TechnicalLogo.Create("DTS-HD HRA"        , "dts-hd-hra"        , "dtshra"         , "dtshdhra"         ),
            TechnicalLogo.Create("DTS-HD MA"         , "dts-hd-ma"         , "dtsma"          , "dtshdma"          ),
            TechnicalLogo.Create("DTS-X"             , "dts-x"             , "dtsx"           ),
            TechnicalLogo.Create("FLAC"              , "flac"              ),
            TechnicalLogo.Create("MP3"               , "mp3"),
            TechnicalLogo.Create("PCM"               , "pcm"               ),
            TechnicalLogo.Create("WMA"               , "wma"               ),
    }.ToDictionary(k => k.FriendlyName, k => k);

    /// <summary>
    /// Bare counts are tags here: a cleaned "6", "7" or "8" resolves to "5.1", "6.1" or "7.1".
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> ChannelsList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("1.0"          , "1-0"),
            TechnicalLogo.Create("2.0"          , "2-0"),
            TechnicalLogo.Create("2.1"          , "2-1"),
            TechnicalLogo.Create("5.0"          , "5-0"),
            TechnicalLogo.Create("5.1"          , "5-1"                   ,"6"                 ),
            TechnicalLogo.Create("6.1"          , "6-1"                   ,"7"                 ),
            TechnicalLogo.Create("7.1"          , "7-1"                   ,"8"                 ),
            TechnicalLogo.Create("Object based" , "x"                     ,"objectbased"       ),
    }.ToDictionary(k => k.FriendlyName, k => k);
    
    /// <summary>
    /// "DivX" and "MP4" also exist in ContainerList. Each list is a separate dictionary, so the
    /// result depends on which list is passed.
    /// </summary>
    public static readonly Dictionary<string, TechnicalLogo> CodecVideoList = new TechnicalLogo[]
    {
            TechnicalLogo.Create("DivX"             , "divx"             ),
            TechnicalLogo.Create("H.264 AVC"        , "h264-avc"        , "x.264"          ,"avc"             ,"h264avc"           ,"h264"            ,"x264"             , "h.264"          , "h.264avc"         ),
            TechnicalLogo.Create("H.265 HEVC"       , "hevc"            , "h265hevc"       ,"h.265hevc"       ,"x265"            , "h265"           , "hevc"           ),
            TechnicalLogo.Create("H.265 HEVC 8 bits", "hevc-8-bit"      , "hevc8"          ,"hevc8bit"),
            TechnicalLogo.Create("H.265 HEVC 10 bits", "hevc-10-bit"    , "hevc10"         ,"hevc10bit"),
            TechnicalLogo.Create("MP4"              , "mp4"),
            TechnicalLogo.Create("MPEG-2"           , "mpeg2"),
            TechnicalLogo.Create("MPEG-4"           , "mpeg4"             ,"mpeg4visual"     ),
            TechnicalLogo.Create("VC-1"             , "vc-1"              ,"vc1"             ),
            TechnicalLogo.Create("VP9"              , "vp9"),
            TechnicalLogo.Create("WMV9"             , "wmv9"              ,"wmvhd"           ),
            TechnicalLogo.Create("XviD"             , "xvid"              ),
    }.ToDictionary(k => k.FriendlyName, k => k);
  }
}
