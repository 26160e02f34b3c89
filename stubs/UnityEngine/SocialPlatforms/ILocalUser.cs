// Stand-in for UnityEngine.SocialPlatforms.ILocalUser: the signed-in player of the social platform (see Social).
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		string id { get; }
		string userName { get; }
		bool underage { get; }
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
