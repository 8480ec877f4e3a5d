using UnityEngine;

/// <summary>
/// The tasks the player has to do, today's daily challenge among them, live in the profile; SaveData writes them to disk.
/// </summary>
public class TaskToDoManager : MonoSingleton<TaskToDoManager>
{
	public void SaveData()
	{
		SaveGameManager.Instance.Save();
		SaveGameManager.Instance.Flush();
	}
}
