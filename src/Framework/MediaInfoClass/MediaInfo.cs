/*
 * Option enums for media info queries: which stream kind to read, which kind of info to return,
 * info options, and file open options. InfoFileOptions uses the distinct bit values 0, 1, 2 and 4,
 * so FileOption_Nothing is the zero default.
 */
namespace Assets.Scripts.Framework.MediaInfoClass
{
    public enum StreamKind
    {
        General,
        Video,
        Audio,
        Text,
        Other,
        Image,
        Menu
    }

    public enum InfoKind
    {
        Name,
        Text,
        Measure,
        Options,
        NameText,
        MeasureText,
        Info,
        HowTo
    }

    public enum InfoOptions
    {
        ShowInInform,
        Support,
        ShowInSupported,
        TypeOfValue
    }

    public enum InfoFileOptions
    {
        FileOption_Nothing = 0,
        FileOption_NoRecursive = 1,
        FileOption_CloseAll = 2,
        FileOption_Max = 4
    }
}
