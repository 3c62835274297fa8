/// <summary>
/// Dealer speech bubbles; the text is the localized "BlackjackMission." + name. BJM_Main picks
/// talks by number: 2 to 4 during betting, 5 to 9 while another player's hand plays.
/// </summary>
public enum BJM_DEALER_NORMAL_TALK
{
	DEALER_NORMAL_TALK_NONE = 0,
	DEALER_NORMAL_TALK_FOLLOWBET = 1,
}

/// <summary>
/// Dealer answers to a click on the dealer, picked by number 0 to 10; NONE is no talk.
/// </summary>
public enum BJM_DEALER_CLICK_TALK
{
	DEALER_CLICK_TALK_NONE = -1,
}
