// Stand-in for the namespace GooglePlayGames.BasicApi.SavedGame, which a file imports and never uses.
namespace GooglePlayGames.BasicApi.SavedGame
{
}
