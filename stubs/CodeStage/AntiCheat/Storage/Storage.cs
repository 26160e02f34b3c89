// Stand-in for the CodeStage Anti-Cheat Toolkit namespace CodeStage.AntiCheat.Storage, which files import and
// never use (none of its types is called).
namespace CodeStage.AntiCheat.Storage
{
}
