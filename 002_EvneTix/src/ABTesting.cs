using UnityEngine;

public class ABTesting : MonoBehaviour
{
	public	int					ngroups;	// number of groups
	public	int[]				repartitions;	// number of players for each group, sum of repartition length, must be equal to nGroups
	private int 				group_;
	public	string				version;

	public int group
	{
		get {
			// Group 0 is a real group, so HasKey tells a stored 0 apart from a player with no
			// group yet. A player in group 0 reads the prefs on every access.
			if (group_ == 0) {
				group_ = PlayerPrefs.GetInt("abtesting_group");
				if (group_ == 0 && !PlayerPrefs.HasKey("abtesting_group")) {
					int total_repartition = 0;
					foreach (int r in repartitions) total_repartition += r;
					// Weighted draw. With repartitions {70,30}, draws 0 to 69 give group 0 and 70
					// to 99 give group 1.
					int tmp = Random.Range(0, total_repartition);
					for (int i=0; i<ngroups; ++i) {
						if (tmp < repartitions[i]) {
							group_ = i;
							break;
						}
						tmp -= repartitions[i];
					}
					PlayerPrefs.SetInt("abtesting_group", group_);
					PlayerPrefs.Save();
				}
			}
			return group_;
		}
	}

	void Awake()
	{
		PluginScript.Instance.track("ABTesting/group" + group + "/version" + version);
	}
}
