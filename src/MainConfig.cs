/// <summary>
/// Build settings: the version shown by the preload scenes and where the content comes from.
/// </summary>
public static class MainConfig {
    public const string Version = "1.0.0";

    // Base URL of the content server, ending with '/'; the catalogue and every image and video
    // file named in it are fetched from here.
    public static string ContentUrl = "http://localhost:8080/";

    public const string CatalogueFile = "catalogue.xml";
}
