/*
 * Loads and saves TeamInfo as JSON in persistent storage, one file per team index; index 2, for
 * example, uses persistentDataPath + "/team2.txt". GetTeamInfo first seeds a missing file from the
 * Resources text asset "TeamInfo/team" + index. SetTeamInfo overwrites the file for
 * teamInfo.TeamIndex.
 */
using UnityEngine;
using System.IO;


public class TeamDataManager : MonoBehaviour {

	static readonly string streamTeamPath=Application.persistentDataPath+"/team";
	static readonly string streamDefaultTeamPath = Application.persistentDataPath + "/defaultTeam";

    static readonly string resourcesBackupPath = "TeamInfo/team";
    private const string txtFormat = ".txt";

	public TeamInfo GetTeamInfo(int index)
	{
		TeamInfo teamInfo = null;
		string json=string.Empty;

		if (!File.Exists(streamTeamPath + index + txtFormat))
		{
			using (StreamWriter sw = File.CreateText(streamTeamPath + index + txtFormat))
			{
				string backUpTeam = string.Empty;
				TextAsset textAsset = Resources.Load<TextAsset>(resourcesBackupPath + index);
				backUpTeam = textAsset.text;
                sw.WriteLine(backUpTeam);
            }
		}

		using (StreamReader sr = new StreamReader(streamTeamPath+ index + txtFormat))
		{
			// Only the first line is read, so the stored JSON must fit on one line, which is how
			// ToJson writes it without pretty printing.
			json=sr.ReadLine();
		}

		teamInfo =JsonUtility.FromJson<TeamInfo>(json);

		return teamInfo;
		
	}


    public void SetTeamInfo(TeamInfo teamInfo)
    {
        string json = JsonUtility.ToJson(teamInfo);

        using (StreamWriter sw = new StreamWriter(streamTeamPath + teamInfo.TeamIndex + txtFormat, false, System.Text.Encoding.Default))
        {
            sw.WriteLine(json);
        }
    }
}
