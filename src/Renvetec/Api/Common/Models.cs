// Contract types shared with the player and the cloud: plain data classes (JSON property names matter).
using System;

namespace Renvetec.Api.Common
{
    /// <summary>
    /// Folder holds a location as Host and Path together with the UserName, UserPassword and Domain
    /// for it; Type is free text here, not an enum.
    /// </summary>
    public class Folder
    {
        public string Path { get; set; }
        public Guid StorageId { get; set; }
        public string Host { get; set; }
        public string UserName { get; set; }
        public string UserPassword { get; set; }
        public string Domain { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// Settings.Folders is a plain array with no initial value, so it stays null when nothing sets
    /// it.
    /// </summary>
    public class Settings
    {
        public Folder[] Folders { get; set; }
        public string Theme { get; set; }
        public string ParentalControlCode { get; set; }
    }

    public enum ButtonType
    {
        Folder,
        Video
    }

    /// <summary>
    /// ButtonType has Folder as its value 0, so a Button whose Type is never set holds Folder.
    /// </summary>
    public class Button
    {
        public Guid Id { get; set; }
        public ButtonType Type { get; set; }
        public string Text { get; set; }
    }

    public class Menu
    {
        public Button[] Buttons { get; set; }
    }

    /// <summary>
    /// Media and SearchEntity have no members and carry no data of their own.
    /// </summary>
    public class Media
    {
    }

    /// <summary>
    /// Every field is a string, so values such as the channel count or frame rate travel as text.
    /// </summary>
    public class TechnicalInfo
    {
        public string Container { get; set; }
        public string AudioCodec { get; set; }
        public string AudioFormatProfile { get; set; }
        public string AudioChannels { get; set; }
        public string AudioLanguages { get; set; }
        public string VideoCodec { get; set; }
        public string VideoFramerate { get; set; }
        public string Subtitles { get; set; }
    }

    public class SearchEntity
    {
    }
}
