// The app's version, which Game compares with the one in the "sc-version" secure config.
public static class CurrentBundleVersion
{
    public const string version = "1.0.0";
}
