/*
 * Saves and loads user profiles as XML under PlayerManager.savepath. Human profiles use an index
 * users.xml listing nicknames plus users/<nickname>/data.xml for each; bot profiles use
 * superusers.xml listing filename-safe nicknames plus superusers/<name>.xml for each, and the
 * single-profile savers never touch either index. Default bots can instead come from Unity
 * Resources in the same layout, after which they are sorted and given answer-time probabilities,
 * ranks and XP. loadBotList builds further bots from three plain-text resources. The static
 * loggedUserA and loggedUserB are the profiles the current-profile save methods write.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The two lists are per instance and are filled by the Load methods or loadBotList; loggedUserA
/// and loggedUserB are static and shared by all instances.
/// </summary>
[System.Serializable]
public class UserAccountManager
{
	/// <summary>
	/// Base names without extension: file paths append .xml, while the Resources loader uses
	/// superusers as is.
	/// </summary>
	public static class Constants
	{
		public const string realUsersFilename = "users";	//xml file
		public const string fakeUsersFilename = "superusers"; 	//xml file (bots)
	}
	/// <summary>
	/// LoadRealLocalUserProfiles appends here without clearing, so each call adds another copy of
	/// every profile it reads.
	/// </summary>
	public List<UserAccount> realLocalUsers = new List<UserAccount>();	//load from file
	/// <summary>
	/// The two fake-user loaders clear this list first; loadBotList only appends.
	/// </summary>
	public List<UserAccount> fakeLocalUsers = new List<UserAccount>();	//load from file
	
	//load single user
	public static UserAccount loggedUserA;
	/// <summary>
	/// loggedUserA and this field must be set before their current-profile save methods run,
	/// because those methods read the nickname at once.
	/// </summary>
	public static UserAccount loggedUserB;

	public UserAccountManager()
	{	//constructor	
	}

	/// <summary>
	/// Writes users.xml first and then each profile, pairing userNames[i] with realLocalUsers[i] by
	/// position. FileMode.Create truncates old files, and nicknames become directory names without
	/// GetSafeFilename.
	/// </summary>
	public void SaveRealLocalUserProfiles()
	{   
		//save names list in xml file - every user profile will have his own directory named as their nickname
		List<string> userNames = new List<string>();
		for(int i=0; i<realLocalUsers.Count; i++)
		{
			userNames.Add(realLocalUsers[i].nickname);
		}		
		XmlSerializer serializer1 = new XmlSerializer(typeof(List<string>));
		Debug.Log("SAVE PATH real users PlayerManager.savepath  " + PlayerManager.savepath);
		string path = Path.Combine(PlayerManager.savepath, Constants.realUsersFilename + ".xml");
		Debug.Log("SAVE PATH real users: " + path);
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer1.Serialize(stream, userNames);
			stream.Close();
		}

		//save users as directory in a format username/data.xml
		for(int i=0; i<realLocalUsers.Count; i++)
		{			
			XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
			string dirPath = userNames[i];
			// FileStream won't create missing directories, so the folder is made before data.xml
			// is opened.
			if (!Directory.Exists(Path.Combine(PlayerManager.savepath, "users/" + dirPath)))
			{
				Directory.CreateDirectory(Path.Combine(PlayerManager.savepath, "users/" + dirPath));
			}
			string path2 = Path.Combine(PlayerManager.savepath, "users/" + dirPath + "/data.xml");
			using(var stream = new FileStream(path2, FileMode.Create))
			{
				serializer2.Serialize(stream, realLocalUsers[i]);
				stream.Close();
			}
		}
	}

	//save only currently logged user
	public void SaveCurrentRealLocalUserProfile()
	{
		XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
		// users.xml is left untouched, so a nickname that is not already in it won't be loaded
		// back by LoadRealLocalUserProfiles.
		string dirPath = loggedUserA.nickname;
		if (!Directory.Exists(Path.Combine(PlayerManager.savepath, "users/" + dirPath)))
		{
			Directory.CreateDirectory(Path.Combine(PlayerManager.savepath, "users/" + dirPath));
		}
		string path2 = Path.Combine(PlayerManager.savepath, "users/" + dirPath + "/data.xml");
		using(var stream = new FileStream(path2, FileMode.Create))
		{
			serializer2.Serialize(stream, loggedUserA);
			stream.Close();
		}
	}

	//save current AI profile; AI user profiles are saved as filename.xml
	public void SaveCurrentFakeLocalUserProfile()
	{
		XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
		if  (!Directory.Exists(Path.Combine(PlayerManager.savepath, "superusers")))
		{
			Directory.CreateDirectory(Path.Combine(PlayerManager.savepath, "superusers"));
		}
		// Overwrites superusers/<safe name>.xml without updating superusers.xml; a nickname "A/B"
		// is stored as AB.xml.
		string path2 = Path.Combine(PlayerManager.savepath, "superusers/" + GetSafeFilename(loggedUserB.nickname) + ".xml");
		using(var stream = new FileStream(path2, FileMode.Create))
		{
			serializer2.Serialize(stream, loggedUserB);
			stream.Close();
		}
	}

    //save AI profiles
    public void SaveFakeLocalUserProfiles()
    {
        //save names list in xml file - every user profile will have his own file named as their nickname
        List<string> userNames = new List<string>();
        for (int i = 0; i < fakeLocalUsers.Count; i++)
        {
            // The index stores already sanitised names, and sanitising them again on load leaves
            // them unchanged.
            userNames.Add(GetSafeFilename(fakeLocalUsers[i].nickname));
        }

        XmlSerializer serializer1 = new XmlSerializer(typeof(List<string>));
        string path = Path.Combine(PlayerManager.savepath, Constants.fakeUsersFilename + ".xml");
        Debug.Log("SAVE PATH fake users: " + path);
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer1.Serialize(stream, userNames);
            stream.Close();
        }

        //save users as files in a format superusers/username(convert to filename).xml
        for (int i = 0; i < fakeLocalUsers.Count; i++)
        {
            XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
            string dirPath = userNames[i];
            if (!Directory.Exists(Path.Combine(PlayerManager.savepath, "superusers")))
            {
                Directory.CreateDirectory(Path.Combine(PlayerManager.savepath, "superusers"));
            }
            // Nicknames that differ only in invalid characters share one file, so the later bot
            // overwrites the earlier one.
            string path2 = Path.Combine(PlayerManager.savepath, "superusers/" + dirPath + ".xml");
            using (var stream = new FileStream(path2, FileMode.Create))
            {
                serializer2.Serialize(stream, fakeLocalUsers[i]);
                stream.Close();
            }
        }
    }

    /// <summary>
    /// Splits on every Path.GetInvalidFileNameChars character and joins the pieces with nothing
    /// between, which drops those characters; a null name throws.
    /// </summary>
    public string GetSafeFilename(string filename)
    {
        string test = string.Join(string.Empty, filename.Split(Path.GetInvalidFileNameChars()));
        return test;
    }

    /// <summary>
    /// A missing or unreadable users.xml ends the call with an exception, but a failing data.xml is
    /// only logged and skipped.
    /// </summary>
    public void LoadRealLocalUserProfiles()
	{
		List<string> userNames = new List<string>();
		try
		{
			XmlSerializer serializer1 = new XmlSerializer(typeof(List<string>));
			using(var stream = new FileStream(Path.Combine(PlayerManager.savepath, Constants.realUsersFilename + ".xml"), FileMode.Open))
			{
				userNames = serializer1.Deserialize(stream) as List<string>;
				stream.Close();
			}
		}
		catch (Exception e)
		{
			throw(e);
		}

		for(int i=0; i<userNames.Count; i++)
		{
			try
			{
				XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
				using(var stream = new FileStream(Path.Combine(PlayerManager.savepath, "users/" + userNames[i] + "/data.xml"), FileMode.Open))
				{
					UserAccount userData = serializer2.Deserialize(stream) as UserAccount;
					realLocalUsers.Add(userData);
					stream.Close();
				}
			}
			catch (Exception e)
			{
				Debug.Log("Exception " + e);
			}
		}
	}

	/// <summary>
	/// Same two-stage read as the human loader, from superusers.xml and
	/// superusers/&lt;name&gt;.xml, except that any failing profile rethrows and the profiles read
	/// so far stay in the list.
	/// </summary>
	public void LoadFakeLocalUserProfiles()
	{
		if(fakeLocalUsers!=null)
			fakeLocalUsers.Clear();
		else
			fakeLocalUsers = new List<UserAccount>();

		List<string> userNames = new List<string>();
		try
		{
			XmlSerializer serializer1 = new XmlSerializer(typeof(List<string>));
			using(var stream = new FileStream(Path.Combine(PlayerManager.savepath, Constants.fakeUsersFilename + ".xml"), FileMode.Open))
			{
				userNames = serializer1.Deserialize(stream) as List<string>;
				stream.Close();
			}
		}
		catch (Exception e)
		{
			throw(e);
		}

		for(int i=0; i<userNames.Count; i++)
		{
			try
			{
				XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
				using(var stream = new FileStream(Path.Combine(PlayerManager.savepath, "superusers/" + GetSafeFilename(userNames[i]) + ".xml"), FileMode.Open))
				{
					UserAccount userData = serializer2.Deserialize(stream) as UserAccount;
					fakeLocalUsers.Add(userData);					
					stream.Close();
				}
			}
			catch (Exception e)
			{
				throw(e);
			}
		}
	}

	/// <summary>
	/// Reads the same layout from Unity Resources, so paths carry no .xml extension; a missing
	/// resource gives null, and the .text access then throws.
	/// </summary>
	public void LoadDefaultFakeLocalUserProfiles()
	{
		if (fakeLocalUsers != null)
			fakeLocalUsers.Clear();
		else
			fakeLocalUsers = new List<UserAccount>();

		List<string> userNames = new List<string>();
		try
		{
			XmlSerializer serializer1 = new XmlSerializer(typeof(List<string>));

            TextAsset nickFileResource = Resources.Load("superusers") as TextAsset;
            string nickFileText = nickFileResource.text;

            using (StringReader sr = new StringReader(nickFileText))
			{
                userNames = serializer1.Deserialize(sr) as List<string>;
			}
		}
		catch (Exception e)
		{
			throw(e);
		}

		for(int i=0; i<userNames.Count; i++)
		{
			try
			{
				XmlSerializer serializer2 = new XmlSerializer(typeof(UserAccount));
				Debug.Log("superusers/" + GetSafeFilename(userNames[i])); 
                TextAsset nickFileResource = Resources.Load("superusers/" + GetSafeFilename(userNames[i])) as TextAsset;
                string nickFileText = nickFileResource.text;
                using (StringReader sr = new StringReader(nickFileText))
				{
					UserAccount userData = serializer2.Deserialize(sr) as UserAccount;
                    GameStatesManager.setNewTitle(userData);
					fakeLocalUsers.Add(userData);
				}
			}
			catch (Exception e)
			{
				throw(e);
			}
		}

		// Orders bots by bot.gamesToPlay, most first, because the comparer returns 1 when i1 has
		// fewer. List.Sort is unstable, so ties may land in any order.
		fakeLocalUsers.Sort(delegate(UserAccount i1, UserAccount i2) 
		{
			if (i1.bot.gamesToPlay < i2.bot.gamesToPlay) return 1;
			else if (i1.bot.gamesToPlay == i2.bot.gamesToPlay) return 0;
			return -1;
		});

		// Assigns goodAnsweringTimePropability by sorted position in repeating 0.9, 0.7, 0.5
		// bands: 0–7 get 0.9, 8–13 get 0.7, 14–16 get 0.5, 17–21 get 0.9, 22–29 get 0.7, 30–33 get
		// 0.5, 34–36 get 0.9, 37–41 get 0.7, and 42 onward get 0.5.
		for(int i=0; i<fakeLocalUsers.Count; i++)
		{
			if(i < 8)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.9f;
			}
			else if(i < 14)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.7f;
			}
			else if(i < 17)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.5f;
			}
			else if(i < 22)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.9f;
			}
			else if(i < 30)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.7f;
			}
			else if(i < 34)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.5f;
			}
			else if(i < 37)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.9f;
			}
			else if(i < 42)
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.7f;
			}
			else
			{
				fakeLocalUsers[i].bot.goodAnsweringTimePropability = 0.5f;
			}
		}

		// Re-sorts by overall XP, highest first, so rank 1 goes to the bot with the most XP.
		fakeLocalUsers.Sort(delegate(UserAccount i1, UserAccount i2) 
			{
				if (i1.gameSession.overallStatistics.xpPoints < i2.gameSession.overallStatistics.xpPoints) return 1;
				else if (i1.gameSession.overallStatistics.xpPoints == i2.gameSession.overallStatistics.xpPoints) return 0;
				return -1;
			});

		// cnt always equals i+1, so after the first three bots only i = 4, 8, 12 and so on get XP.
		// Worked: i = 0, 1, 2 give 210000, 200000, 190000; i = 3 gives 0; i = 4 (5/4 = 1) gives
		// 180000; i = 28 gives 0; i = 32 gives -30000.
		int cnt = 1;
		for(int i = 0; i<fakeLocalUsers.Count; i++)
		{
			fakeLocalUsers[i].gameSession.rankingGameStatistics.rank = i+1;

			if(i < 3)
			{
				fakeLocalUsers[i].bot.xpPoints = 210000-i*10000;
			}
			else if(cnt % 4 == 1)
			{
				fakeLocalUsers[i].bot.xpPoints = 210000-(cnt/4)*30000;
			}
			else
			{
				fakeLocalUsers[i].bot.xpPoints = 0;
			}
			cnt++;
		}
	}

	/// <summary>
	/// Appends bots from botInfoEasy, botInfoMedium and botInfoHard. Each file is split on '\n'
	/// into six consecutive blocks of ll lines: nicknames, good, bad and neutral categories,
	/// colours, then a number line; any later lines are ignored.
	/// </summary>
	public void loadBotList()
	{
		for(int i = 0; i < 3; i++)
		{
			string diff = "easy";
			TextAsset nickFileResource = null; 
			if(i == 0)
			{
				diff = "easy";
				nickFileResource = Resources.Load("botInfoEasy") as TextAsset;
			}
			else if(i == 1)
			{
				diff = "medium";
				nickFileResource = Resources.Load("botInfoMedium") as TextAsset;
			}
			else if(i == 2)
			{
				diff = "hard";
				nickFileResource = Resources.Load("botInfoHard") as TextAsset;
			}
			string nickFileText = nickFileResource.text;
			string[] lines = nickFileText.Split('\n');



			List<string> botNicks = new List<string>();
			List<string> botGoodCat = new List<string>();
			List<string> botBadCat = new List<string>();
			List<string> botNeutralCat = new List<string>();
			List<string> botColor = new List<string>();
			List<string> botGamesPlayed = new List<string>();

			int ll = 16;
			if(i == 1)
			{
				ll = 17;
			}
			else if (i == 2)
			{
				ll = 17;
			}
			for(int j = 0; j < lines.Length; j++)
			{
				if(j >= 0 && j < ll)
				{
					botNicks.Add(lines[j]);
				}
				else if(j >= ll && j < 2*ll)
				{
					botGoodCat.Add(lines[j]);
				}
				else if(j >= 2*ll && j < 3*ll)
				{
					botBadCat.Add(lines[j]);
				}
				else if(j >= 3*ll && j < 4*ll)
				{
					botNeutralCat.Add(lines[j]);
				}
				else if(j >= 4*ll && j < 5*ll)
				{
					botColor.Add(lines[j]);
				}
				else if(j >= 5*ll && j < 6*ll)
				{
					botGamesPlayed.Add(lines[j]);
				}
			}

			// Every block needs at least as many lines as the nickname block, or indexing throws.
			for(int j = 0; j < botNicks.Count; j++)
			{
				List<CategoryType> tmpGoodCategories = new List<CategoryType>();
				// Categories are comma-separated 1-based numbers: "1, 3" becomes the CategoryType
				// members at indices 0 and 2, and empty or non-numeric entries make Int32.Parse
				// throw.
				string[] wordsReadCategory = botGoodCat[j].Split(new char[]{','});
				for(int k = 0; k < wordsReadCategory.Length; k++)
				{
					wordsReadCategory[k] = wordsReadCategory[k].Trim();
					tmpGoodCategories.Add((CategoryType)(Int32.Parse(wordsReadCategory[k])-1));
				}		

				List<CategoryType> tmpBadCategories = new List<CategoryType>();
				string[] wordsReadCategory2 = botBadCat[j].Split(new char[]{','});
				for(int k = 0; k < wordsReadCategory2.Length; k++)
				{
					wordsReadCategory2[k] = wordsReadCategory2[k].Trim();
					tmpBadCategories.Add((CategoryType)(Int32.Parse(wordsReadCategory2[k])-1));
				}

				List<CategoryType> tmpNeutralCategories = new List<CategoryType>();
				string[] wordsReadCategory3 = botNeutralCat[j].Split(new char[]{','});
				for(int k = 0; k < wordsReadCategory3.Length; k++)
				{
					wordsReadCategory3[k] = wordsReadCategory3[k].Trim();
					tmpNeutralCategories.Add((CategoryType)(Int32.Parse(wordsReadCategory3[k])-1));
				}

				// Colour words must match exactly after trimming; VIOLET maps to Purple, and any
				// unlisted word leaves White.
				ColorType tmpColor = ColorType.White;
				botColor[j] = botColor[j].Trim();
				if(botColor[j] == "BLUE")
				{
					tmpColor = ColorType.Blue;	
				}
				else if(botColor[j] == "GREEN")
				{
					tmpColor = ColorType.Green;
				}
				else if(botColor[j] == "VIOLET")
				{
					tmpColor = ColorType.Purple;
				}
				else if(botColor[j] == "YELLOW")
				{
					tmpColor = ColorType.Yellow;
				}
				else if(botColor[j] == "ORANGE")
				{
					tmpColor = ColorType.Orange;
				}
				else if(botColor[j] == "RED")
				{
					tmpColor = ColorType.Red;
				}

				// Only the first space-separated token is parsed, so "40 10" yields 40.
				int goodAnsTimePropability = Int32.Parse(botGamesPlayed[j].Split(new char[]{' '})[0]);
				Bot tmpBot = new Bot(botNicks[j], diff, tmpGoodCategories, tmpBadCategories, tmpNeutralCategories, tmpColor, goodAnsTimePropability);
				fakeLocalUsers.Add(new UserAccount(tmpBot));
			}
		}

	}


}
