namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Individual tooltips, numbered implicitly from ChooseServer at 0 to PageButtonHelper at 10.
    /// Inserting a member shifts every later number, which matters wherever these values are stored
    /// or compared as ints.
    /// </summary>
    public enum Tooltips
    {
        /// <summary>
        /// Quand on va choisir le serveur
        /// </summary>
        ChooseServer,

        /// <summary>
        /// Quand on va choisir l'utilisateur
        /// </summary>
        ChooseUser,

        /// <summary>
        /// Les invites dans la section Firebird
        /// </summary>
        ChooseCollection,

        /// <summary>
        /// Tool tip quand on rajoute le premier dossier (MovieFolder)
        /// </summary>
        AddMovieFolder,

        /// <summary>
        /// Tool tip quand on rajoute le premier dossier (TVShow)
        /// </summary>
        AddTvShowFolder,

        /// <summary>
        /// Tool tip quand on ajoute le premier dossier qu'il n'y a pas de MovieFolder et TVShow (Others)
        /// </summary>
        AddOtherOrEscape,

        /// <summary>
        /// Les invites dans la section FolderToggle
        /// </summary>
        FolderToggle,

        /// <summary>
        /// Les invites dans la section OptionToggle
        /// </summary>
        OptionToggle,

        /// <summary>
        /// Les invites dans la section IdentToggle
        /// </summary>
        IdentToggle,

        /// <summary>
        /// Les invites dans la section AccountToggle
        /// </summary>
        AccountToggle,

        /// <summary>
        /// Invite quand on veut consulter les pictures (back/right)
        /// </summary>
        PageButtonHelper
    }

    /// <summary>
    /// Named groups of tooltips, numbered from RemoteHelpers at 0 to HelpLeftRightButton at 8.
    /// These numbers are independent of Tooltips: PageButtonSequence is 5 while PageButtonHelper is
    /// 10, so casting one enum to the other does not match names.
    /// </summary>
    public enum TooltipSequences
    {
        /// <summary>
        /// RemoteHelpers Tooltips
        /// </summary>
        RemoteHelpers,

        /// <summary>
        /// Premiere connexion Tooltips
        /// </summary>
        FirstLogin,

        /// <summary>
        /// Invites dans pour la creation de dossiers
        /// </summary>
        FolderCreation,

        /// <summary>
        /// Invites dans la section Settings
        /// </summary>
        SettingsToggles,

        /// <summary>
        /// Invite qui s'affiche lorsqu'un dossier est rajoute.
        /// </summary>
        AddFolderComplete,

        /// <summary>
        /// Invite quand on veut consulter les Pictures
        /// </summary>
        PageButtonSequence,

        /// <summary>
        /// Les invites dans la barre de menu sur la gauche
        /// </summary>
        HelpMenuButton,

        /// <summary>
        /// Les invites dans la barre de menu sur la gauche quand on est dans l'Explorer
        /// </summary>
        HelpMenuButtonExplorer,

        /// <summary>
        /// Les invites dans la barre de menu sur la gauche quan on veut faire remonter l'Explorer
        /// </summary>
        HelpLeftRightButton
    }
}
