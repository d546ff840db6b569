// Stand-in for the game's server: the program. See ServerApp.cs.
static class ServerMain
{
    static void Main(string[] args) => ServerApp.Create(args).Run();
}
