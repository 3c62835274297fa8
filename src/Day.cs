/*
 * One day cell of a daily bonus row, switched between today, past and upcoming looks by toggling
 * its background, day label, completion mark and chip display. SetDUDay1Today also tints the
 * background and picks one of three chip images from the amount.
 */
using UnityEngine;

public class Day : MonoBehaviour
{
	[SerializeField]
	private GameObject todayBackground;

	[SerializeField]
	private GameObject dayLabelObj;

	[SerializeField]
	private UILabel chip;

	[SerializeField]
	private GameObject chipObj;

	[SerializeField]
	private GameObject complete;

    [SerializeField]
    private UISprite backgroundSprite;

    [SerializeField]
    private GameObject chip10SpriteObj;

    [SerializeField]
    private GameObject chip30SpriteObj;

    [SerializeField]
    private GameObject chip50SpriteObj;

    private void Awake()
	{
	}

	public void SetChip(string chip)
	{
		this.chip.text = chip;
	}

	/// <summary>
	/// Today: highlighted background and chip amount, without the day label or completion mark.
	/// </summary>
	public void SetToday()
	{
		this.todayBackground.SetActive(true);
		this.dayLabelObj.SetActive(false);
		this.complete.SetActive(false);
		this.chipObj.SetActive(true);
	}

    public void SetDUDay1Today(long chip)
    {
        todayBackground.SetActive(true);
        dayLabelObj.SetActive(false);
        complete.SetActive(false);
        chipObj.SetActive(true);

        backgroundSprite.color = new Color(1f, 0.78f, 0.47f, 1f);

        // Only exactly 30000 shows the middle image and 50000 or more shows the largest; every
        // other amount, such as 10000 or 40000, falls back to the smallest.
        if (chip == 30000)
        {
            CommonTools.SetActive(chip10SpriteObj, false);
            CommonTools.SetActive(chip30SpriteObj, true);
            CommonTools.SetActive(chip50SpriteObj, false);
        }
        else if (chip >= 50000)
        {
            CommonTools.SetActive(chip10SpriteObj, false);
            CommonTools.SetActive(chip30SpriteObj, false);
            CommonTools.SetActive(chip50SpriteObj, true);
        }
        else
        {
            CommonTools.SetActive(chip10SpriteObj, true);
            CommonTools.SetActive(chip30SpriteObj, false);
            CommonTools.SetActive(chip50SpriteObj, false);
        }
    }

    /// <summary>
    /// Past day: label and completion mark shown, chip amount hidden.
    /// </summary>
    public void SetPreDay()
    {
		this.todayBackground.SetActive(false);
		this.dayLabelObj.SetActive(true);
		this.complete.SetActive(true);
		this.chipObj.SetActive(false);
	}

	/// <summary>
	/// Upcoming day: label and chip amount shown, no completion mark.
	/// </summary>
	public void SetNextDay()
	{
		this.todayBackground.SetActive(false);
		this.dayLabelObj.SetActive(true);
		this.complete.SetActive(false);
		this.chipObj.SetActive(true);
	}
}
