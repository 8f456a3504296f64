namespace Gamestrap {

    /// <summary>
    /// The scenes that Application_control loads, by their scene names.
    /// </summary>
    public enum ESceneNames {
        main_menu
    }
}
