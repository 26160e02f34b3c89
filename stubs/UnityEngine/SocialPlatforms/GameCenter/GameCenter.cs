// Stand-in for the namespace UnityEngine.SocialPlatforms.GameCenter, which a file imports and never uses.
namespace UnityEngine.SocialPlatforms.GameCenter
{
}
