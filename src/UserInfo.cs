/*
 * Keeps one shared record of each level's best star count, which a lower or equal later score
 * leaves unchanged.
 */
using System.Collections.Generic;

public class UserInfo {
	public static readonly UserInfo Instance = new UserInfo();
	public Dictionary<int, int> mapStars = new Dictionary<int, int>();

	public void SetMapInfo(int level, int stars) {
		int best;
		if(!mapStars.TryGetValue(level, out best) || stars > best){
			mapStars[level] = stars;
		}
	}
}
