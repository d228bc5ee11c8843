/// <summary>
/// The game's server: one setting that SplashController (the remote config) and FacebookModel (the
/// player's data) both read. It ships pointing at the server stand-in on this machine
/// (stubs/Server, started with this port).
/// </summary>
public static class ServerSetting
{
    public static string Address = "http://127.0.0.1:8642";
}
