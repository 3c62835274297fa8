// Stands in for the community popups' prefabs (PopupTools loads them as "Popups/<class>"): the message centre with
// its three pages (gifts, friend requests, notes), the note writer and its address book, who is online and the
// avatar picker. Each has the children its code looks up (a list's grid or table, an animated button) and its rows'
// prefabs; the engine stand-in fills the other references with blank children.
using static Host.Scenes;

namespace Host
{
    public static class CommunityScenes
    {
        /// <summary>A list popup's rows: the list object (with its grid or table) and the row prefab with its nickname.</summary>
        static Node[] List(string layout, params string[] row) => new[] { Child("list", layout).Named("list"), Child("itemPrefab", row).AsPrefab().With(Name("nickName")) };

        /// <summary>A nickname shortened to its label's width.</summary>
        static Node Name(string field) => Child(field, "UILabelEllipsis").Named(field).Set("constMaxTextWidth", 300f);

        static Node Animated(string field) => Child(field, "UnityEngine.Animation").Named(field);

        /// <summary>The message centre: a friend request's row plays its accept button's check.</summary>
        public static Node MessageCenter()
        {
            Node[] requests = List("UIGrid", "PopupFriendRequestItem");
            requests[1].With(Name("nickName"), Animated("accept"));
            return Child(null, "PopupMessageCenter").With(
                Child("giftPage", "PopupGift").With(Concat(List("UIGrid", "PopupGiftItem"), Animated("getAllAniObj"))),
                Child("friendsPage", "PopupFriendRequest").With(Concat(requests, Animated("allAcceptObj"))),
                Child("notePage", "PopupP2pMessage").With(Concat(List("UIGrid", "PopupMessageReadUserItem", "UICheckbox"),
                    Child("chatList", "UITable").Named("chatList"), Child("MessageReadItemPrefab", "PopupMessageReadItem").AsPrefab())));
        }

        public static Node SendMessage() => Child(null, "PopupSendMessage").With(List("UIGrid", "PopupSendSelectorItem"));

        /// <summary>The address book: a row's tick box tells the row (OnSelectItem; Rows sets its receiver).</summary>
        public static Node Address()
        {
            Node[] list = List("UIGrid", "PopupSendUserItem", "UICheckbox");
            list[1].Set("functionName", "OnSelectItem");
            return Child(null, "PopupAddress").With(list);
        }

        /// <summary>Who is online: the list keeps one child below the rows.</summary>
        public static Node NowOn() => Child(null, "PopupNowOn").With(Child("list", "UITable").Named("list").With(Child(null).Named("bottom")),
            Child("itemPrefab", "PopupNowOnUserItem").AsPrefab().With(Name("userNickName")));

        /// <summary>The avatar picker: one tick box a built-in avatar, named after its sprite.</summary>
        public static Node Avatar() => Child(null, "PopupAvatar").With(Child("avatarRoot").Named("avatarRoot").With(
            System.Array.ConvertAll(new[] { "chavatar-00", "chavatar-01", "chavatar-02", "chavatar-03" },
                a => Child(null, "UICheckbox").Named(a).With(Child(null, "UISprite").Set("mSpriteName", a)))));

        /// <summary>An address book row's tick box tells its own row.</summary>
        public static void Rows()
        {
            foreach (UnityEngine.GameObject row in UnityEngine.EngineLoop.AllObjects)
                if (row.name == "PopupSendUserItem") row.GetComponent<UICheckbox>().eventReceiver = row;
        }

        static Node[] Concat(Node[] a, params Node[] b) => System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(a, b));
    }
}
