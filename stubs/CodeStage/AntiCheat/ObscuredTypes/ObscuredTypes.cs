// Stand-in for the CodeStage Anti-Cheat Toolkit namespace CodeStage.AntiCheat.ObscuredTypes, which files import and
// never use (none of its types is called).
namespace CodeStage.AntiCheat.ObscuredTypes
{
}
