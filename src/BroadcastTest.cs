/*
 * Provides an on-screen test harness that pushes fake broadcast records into the CommunityInfo
 * singleton. Start fills five reusable KeyValue winners and resets the static mode. Each OnGUI
 * pass copies the inspector's showHideMode into that static field and draws five buttons. A click
 * builds a single Layout3 with a game-specific Stamp, Layer and set of pairs. It then wraps the
 * record in a one-node LinkedList and assigns the list to UpdateBroadcastingInfo. The same
 * KeyValue instances are shared by every record the buttons build.
 */
using System.Collections.Generic;
using DataPool;
using DrareVo.Common;
using UnityEngine;
using App.Models;

public class BroadcastTest : MonoBehaviour
{
    public enum CHANGEMODE
    {
        NONE = 0,
        SHOWDOWN,
        SHOWDOWN_HIDEUP 
    }
    /// <summary>
    /// Set in the inspector and copied into the static mode on each GUI pass.
    /// </summary>
    public CHANGEMODE showHideMode;
    private KeyValue bui1 = new KeyValue();
    private KeyValue bui2 = new KeyValue();
    private KeyValue bui3 = new KeyValue();
    private KeyValue bui4 = new KeyValue();
    private KeyValue bui5 = new KeyValue();
    /// <summary>
    /// Static, so its value is shared across instances and readable without a reference to this
    /// component.
    /// </summary>
    public static BroadcastTest.CHANGEMODE mode = BroadcastTest.CHANGEMODE.NONE;
    // Use this for initialization
    void Start()
    {
        // Resets the shared mode to NONE at startup. The next OnGUI then overwrites it with this
        // component's showHideMode.
        BroadcastTest.mode = BroadcastTest.CHANGEMODE.NONE;

        bui1.Ordinal = 1;
        bui1.Key = "Keno Winner";
        bui1.Value = "http://free.clipartof.com/450/158-Colorful-Avatar-Character-Free-Vector-Clipart-Illustration.jpg";

        bui2.Ordinal = 2;
        // bui2 gets a nickname and an ordinal but no Value.
        bui2.Key = "MegaWinner";

        bui3.Value = "http://images.clipartof.com/small/92060-Royalty-Free-RF-Clipart-Illustration-Of-An-Orange-Man-Avatar-With-A-Question-Mark.jpg";
        bui3.Ordinal = 3;
        bui3.Key = "Lucky Winner2";
        bui3.Value = "http://images.clipartof.com/small/97822-Royalty-Free-RF-Clipart-Illustration-Of-A-3d-Television-Screen-With-Blue-Text-Popping-Out-Of-The-Screen.jpg";

        bui4.Ordinal = 4;
        bui4.Key = "Lucky Winner3";
        bui4.Value = "http://avatars.example/images/articles/comment_stage_5.png";

        bui5.Ordinal = 5;
        bui5.Key = "Lucky Winner3";
        bui5.Value = "http://avatars.example/images/articles/comment_stage_5.png";

    }

    void OnGUI()
    {
        // Only writes the static field when it differs from the inspector value.
        if (showHideMode != BroadcastTest.mode)
        {

            BroadcastTest.mode = showHideMode;
        }
        // With 50-pixel-tall buttons, this y coordinate puts the row flush with the bottom of the
        // screen.
        int w = Screen.height - 50 ;

        // The buttons are 100 pixels wide at x = 150, 250, 350, 450 and 550, so they sit edge to
        // edge.
        if(GUI.Button(new Rect(150,w,100,50),"Blackjack"))
        {
            Layout3 iti = new Layout3();
            // Stamp is what the broadcast items format as reward money. Layer is what they cast to
            // GameType to build localization keys.
            iti.Stamp = 9000000;
            iti.Layer  = 9;
            iti.Pairs.Add(bui1);
            iti.Pairs.Add(bui2);
            iti.Pairs.Add(bui3);
            iti.Pairs.Add(bui4);
            LinkedList<Layout3> li = new LinkedList<Layout3>();
            var node1 = li.AddLast(iti);
            // Assigning a new one-element list hands this single record to CommunityInfo. The
            // return ends this GUI pass after one button is handled.
            ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = li;
            return;
        }

        if(GUI.Button(new Rect(250,w,100,50),"Baccarat"))
        {
            Layout3 iti = new Layout3();
            iti.Stamp = 8000000;
            iti.Layer  = 10;
            iti.Pairs.Add(bui1);
            iti.Pairs.Add(bui2);
            iti.Pairs.Add(bui3);
            
            LinkedList<Layout3> li = new LinkedList<Layout3>();
            var node1 = li.AddLast(iti);
            ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = li;
            return;
        }
        if(GUI.Button(new Rect(350,w,100,50),"Slot"))
        {
            Layout3 iti = new Layout3();

            // Only this record sets both Bounds values, which the slot broadcast item turns into
            // its category name.
            iti.Bounds.Width  = 502;
            iti.Bounds.Height = 1;
            iti.Stamp = 70000;
            iti.Layer  = 0;
            iti.Pairs.Add(bui3);
            
            LinkedList<Layout3> li = new LinkedList<Layout3>();
            var node1 = li.AddLast(iti);
            ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = li;
            return;
        }

        if(GUI.Button(new Rect(450,w,100,50),"SlotTournament"))
        {
            Layout3 iti = new Layout3();
            iti.Stamp = 60000;
            iti.Layer  = 4;
            iti.Pairs.Add(bui4);
            
            LinkedList<Layout3> li = new LinkedList<Layout3>();
            var node1 = li.AddLast(iti);
            ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = li;
            return;
        }


        if(GUI.Button(new Rect(550,w,100,50),"Videopoker"))
        {
            Layout3 iti = new Layout3();

            // Only Height is set here, and Width keeps whatever value a new Layout3 gives it.
            iti.Bounds.Height = 1;
            iti.Stamp = 1000000;
            iti.Layer  = 7;
            iti.Pairs.Add(bui5);


            LinkedList<Layout3> li = new LinkedList<Layout3>();
            var node1 = li.AddLast(iti);
            ZalbeZa<CommunityInfo>.Instance.UpdateBroadcastingInfo = li;
            return;
        }

    }
}
