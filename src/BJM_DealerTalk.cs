/// <summary>
/// Dealer speech bubbles; the text is the localized "BlackjackMission." + name. BJM_Main picks
/// talks by number: 2 to 4 during betting, 5 to 9 while another player's hand plays.
/// </summary>
public enum BJM_DEALER_NORMAL_TALK
{
	DEALER_NORMAL_TALK_NONE = 0,
	DEALER_NORMAL_TALK_FOLLOWBET = 1,
	DEALER_NORMAL_TALK_2 = 2, DEALER_NORMAL_TALK_3 = 3, DEALER_NORMAL_TALK_4 = 4,
	DEALER_NORMAL_TALK_5 = 5, DEALER_NORMAL_TALK_6 = 6, DEALER_NORMAL_TALK_7 = 7, DEALER_NORMAL_TALK_8 = 8, DEALER_NORMAL_TALK_9 = 9,
}

/// <summary>
/// Dealer answers to a click on the dealer, picked by number 0 to 10; NONE is no talk.
/// </summary>
public enum BJM_DEALER_CLICK_TALK
{
	DEALER_CLICK_TALK_NONE = -1,
	DEALER_CLICK_TALK_0 = 0, DEALER_CLICK_TALK_1 = 1, DEALER_CLICK_TALK_2 = 2, DEALER_CLICK_TALK_3 = 3, DEALER_CLICK_TALK_4 = 4,
	DEALER_CLICK_TALK_5 = 5, DEALER_CLICK_TALK_6 = 6, DEALER_CLICK_TALK_7 = 7, DEALER_CLICK_TALK_8 = 8, DEALER_CLICK_TALK_9 = 9,
	DEALER_CLICK_TALK_10 = 10,
}
