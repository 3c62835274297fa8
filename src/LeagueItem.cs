/*
 * Shows one league entry in both its normal and checked looks. SetData keeps the data and writes
 * the league and category names into the labels under the Normal and Check children. It then
 * passes each look's flag container, with the league name, to ShowFlag.
 */
using UnityEngine;

public partial class LeagueItem : MonoBehaviour {
	public LeagueItemData leagueItemData;
	
    [SerializeField]
    private GameObject NormalFlags;
    [SerializeField]
    private GameObject CheckFlags;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// The two looks are filled in separate try blocks, so a UnityException in the Normal part does
	/// not stop the Check part.
	/// </summary>
	public void SetData(LeagueItemData data) {
		leagueItemData = data;
		
        try
        {

            // Children are found by path, so these object names in the prefab must stay as written
            // here.
            Transform trans = base.transform.Find("Normal/Label_FC");
            UILabel label = trans.gameObject.GetComponent<UILabel>();
            label.text = data.LeagueName;

            Transform trans2 = base.transform.Find("Normal/Label_League");
            UILabel label2 = trans2.gameObject.GetComponent<UILabel>();
            label2.text = data.CategoryName;
			
			ShowFlag(NormalFlags, data.LeagueName);
        }
        catch (UnityException exception)
        {
        }
		
        try
        {

            Transform trans = base.transform.Find("Check/Label_FC");
            UILabel label = trans.gameObject.GetComponent<UILabel>();
            label.text = data.LeagueName;

            Transform trans2 = base.transform.Find("Check/Label_League");
            UILabel label2 = trans2.gameObject.GetComponent<UILabel>();
            label2.text = data.CategoryName;

			ShowFlag(CheckFlags, data.LeagueName);
        }
        catch (UnityException exception)
        {
        }
		
	}
}
