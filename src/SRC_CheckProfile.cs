using UnityEngine;

/// <summary>
/// Check whether the 'ranger' profile exists, in main menu
/// </summary>
public class SRC_CheckProfile : MonoBehaviour {
	public GameObject profile;		//the ranger itself
	public GameObject noProfile;	//the 'no ranger' sign

	public GameObject skinMale;		//the ranger(male version)
	public GameObject skinFemale;	//the ranger(female version)

	void Start () {

	}

    /// <summary>
    /// determine which profile (male/female) to be displayed and whether the 'no ranger' sign should be showing.
    /// </summary>
	void Update () {
        if (SaveGameManager.Instance.DoesRangerExist())
        {
            profile.SetActive(true);
            noProfile.SetActive(false);

            // A sex value that is neither male nor female leaves both skins in their previous
            // state.
            if (SaveGameManager.Instance.PlayerSlot.Sex == ERangerSex.eMale)
            {
                skinMale.SetActive(true);
                skinFemale.SetActive(false);
            }

            if (SaveGameManager.Instance.PlayerSlot.Sex == ERangerSex.eFemale)
            {
                skinMale.SetActive(false);
                skinFemale.SetActive(true);
            }
        }
        else
        {
            profile.SetActive(false);
            noProfile.SetActive(true);
        }
	}
}
