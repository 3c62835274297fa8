/*
 * Static helpers for a Unity client that cover several separate jobs: resolving scene versions
 * from game config before a load, formatting money and cash amounts, toggling and animating UI
 * objects, parsing and validating strings, converting time and room identifiers, and small
 * per-user persistence in PlayerPrefs. Most helpers are independent and stateless. Several of them
 * read shared singletons (the game config, the player's info, the current game data and the client
 * sequence state), so their results depend on what those singletons hold when called. The cooldown
 * helpers key PlayerPrefs by the current user's USN, so the user info must be loaded before they
 * are used.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using DrareVo.Common;
using DrareVo.Network;
using App.Models;

public static class CommonTools
{
    /// <summary>
    /// Looks up the version under a key built from the app version and scene name first; only when
    /// that value is empty or not an integer does it fall back to the plain "scene_version.{scene}"
    /// key. A missing fallback value yields 0, while a non-numeric fallback value makes int.Parse
    /// throw.
    /// </summary>
    public static int SceneVersion(string scene)
    {
        string versionString = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig(string.Format("asset-info.version_{0}.scene_version.{1}", GalvelioPlugin.GetAppVersion(), scene));
        int version = 0;
        if (false == string.IsNullOrEmpty(versionString))
        {
            if (int.TryParse(versionString, out version))
            {
                return version;
            }
        }
        versionString = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig(string.Format("scene_version.{0}", scene));
        return string.IsNullOrEmpty(versionString) ? 0 : int.Parse(versionString);
    }

    public static void LoadScene(string scene)
    {
        LoadScene(scene, null);
    }

    /// <summary>
    /// The scene version is resolved here on every call, so a config change takes effect on the
    /// next load.
    /// </summary>
    public static void LoadScene(string scene, LoadingStage.OnLoadScene onLoadScene)
    {
        LoadingStage.LoadScene(scene, SceneVersion(scene), "Loading", onLoadScene);
    }

    public enum ButtonState
    {
        // 이벤트 미리보기.
        Event = 0,
        None = 99,
    };

    /// <summary>
    /// The match ignores case, so "EVENT" or "event" both give Event; any text that matches no
    /// member name gives None.
    /// </summary>
    public static ButtonState ToButtonState(string inputState)
    {
        // 문자열을 Enum타입으로 변환 합니다.
        Array enums = Enum.GetValues(typeof(ButtonState));
        for (int i = 0; i < enums.Length; ++i)
        {
            ButtonState current = (ButtonState)enums.GetValue(i);
            string name = current.ToString();
            if (inputState.ToLower() == name.ToLower())
            {
                return current;
            }
        }
        // 일치하는 문자열이 없습니다.
        return ButtonState.None;
    }

    public static string MoneyFormat(long money, MoneyType moneyType = MoneyType.Normal,
                                     bool useBlank = true, bool useSign = false)
    {
        return MoneyFormat(money, MoneyCurrency.None, moneyType, useBlank, useSign);
    }

    /// <summary>
    /// Splits the absolute amount into digit groups from the right, three digits per group or four
    /// for Won and Yen. Each group adds one unit suffix. The sign is restored at the end, outside
    /// the currency symbol, so a negative Won amount reads "-￦…".
    /// </summary>
    public static string MoneyFormat(long money, MoneyCurrency moneyCurrency,
                                     MoneyType moneyType = MoneyType.Normal,
                                     bool useBlank = true, bool useSign = false)
    {
        string strMoney = string.Empty;
        bool minus = (0 > money);

        if (minus)
        {
            money *= -1;
        }

        int moneyDigit = 3;

        // 원화는 숫자만 다릅니다.
        if (MoneyCurrency.Won == moneyCurrency || MoneyCurrency.Yen == moneyCurrency)
        {
            moneyDigit = 4;
        }

        strMoney = money.ToString();

        List<string> listMoney = new List<string>();
        // Each pass cuts the last moneyDigit characters off the string and stores them, so the
        // loop leaves strMoney empty. For 1234567 with three-digit groups the list becomes "567",
        // "234", "1" and is reversed to "1", "234", "567" below.
        while (strMoney.Length > 0)
        {
            int lenMoney = strMoney.Length - moneyDigit;
            if (lenMoney < 0)
            {
                lenMoney = 0;
            }

            string splitString = strMoney.Substring(lenMoney);
            listMoney.Add(splitString);
            strMoney = strMoney.Remove(lenMoney);
        }

        listMoney.Reverse();
        switch (moneyType)
        {
        case MoneyType.OneUnit:
            {
                // Shows only the leading group plus the suffix for the group count. For 1234567
                // (three groups) the result is "1" followed by suffix index 1.
                strMoney = listMoney[0];
                if (listMoney.Count >= 2)
                {
                    if (Application.isPlaying)
                    {
                        // Suffix index is group count minus 2, so two groups use Digit0, three use
                        // Digit1 and so on.
                        strMoney += SettingSystem.Instance.Localize(string.Format("Common.Money.Digit{0}", listMoney.Count - 2));
                    }
                    else
                    {
                        const string digitChar = "KMBTQQS";            // Konggan MillionBilTriQuipQuattroSex
                        // Outside play mode, the localization system is not used and a letter is
                        // taken from this fixed string at the same index, so more than eight
                        // groups would index past its end.
                        strMoney += digitChar[listMoney.Count - 2];
                    }
                }
            }
            break;
        case MoneyType.Normal:
            {
                // 원화일때는 2 단위 까지만 보여 줍니다.
                if (MoneyCurrency.Won == moneyCurrency || MoneyCurrency.Yen == moneyCurrency)
                {
                    // Shows at most the first two groups, each followed by its own unit suffix.
                    // strMoney is already empty after the split loop, so the text is built from
                    // scratch. For 123456789 the groups are "1", "2345", "6789": the result is "1"
                    // with suffix 1, then "2345" with suffix 0, and the last group is dropped.
                    for (int i = 0; i < 2; ++i)
                    {
                        if (i >= listMoney.Count)
                        {
                            break;
                        }

                        int money1000 = 0;
                        bool ok = int.TryParse(listMoney[i], out money1000);
                        // Parsing strips leading zeros, for example "0050" becomes 50. A zero
                        // second group is skipped entirely, so 10000 shows only "1" with its
                        // suffix.
                        if (i == 0 || money1000 > 0)
                        {
                            strMoney += money1000.ToString();
                            if (listMoney.Count >= i + 2)
                            {
                                if (Application.isPlaying)
                                {
                                    strMoney += SettingSystem.Instance.Localize(string.Format("Common.Money.Digit{0}", listMoney.Count - (i + 2)));
                                }
                                else
                                {
                                    const string digitChar = "KMBTQQS";            // Konggan MillionBilTriQuipQuattroSex
                                    strMoney += digitChar[listMoney.Count - (i + 2)];
                                }
                            }
                            if (useBlank)
                            {
                                strMoney += " ";
                            }
                        }
                    }
                    // Removes the blank left after the last group when useBlank is true.
                    strMoney = strMoney.TrimEnd();
                }
                else
                {
                    // Shows the leading group plus one or two decimals from the next group. For
                    // 1234567 the next group is 234, and 234/10 = 23 gives ".23". For 1100000 it
                    // is 100, which gives 10, formatted ".10" and trimmed to ".1". For 1005000 it
                    // is 5, which is not above 9, so no decimal is added.
                    strMoney = listMoney[0];
                    if (listMoney.Count >= 2)
                    {
                        int round = 0;
                        bool ok = int.TryParse(listMoney[1], out round);
                        // ok가 false 라면 round 는 0
                        if (round > 9)
                        {
                            strMoney += string.Format(".{0:D2}", round / 10).TrimEnd(' ', '0');
                        }

                        if (Application.isPlaying)
                        {
                            strMoney += SettingSystem.Instance.Localize(string.Format("Common.Money.Digit{0}", listMoney.Count - 2));
                        }
                        else
                        {
                            const string digitChar = "KMBTQQS";            // Konggan MillionBilTriQuipQuattroSex
                            strMoney += digitChar[listMoney.Count - 2];
                        }
                    }
                }
            }
            break;
        case MoneyType.FullMoney:
            // Prints the full amount with group separators from the current culture, ignoring the
            // digit grouping done above.
            strMoney = money.ToString("#,##0");
            break;
        }

        switch (moneyCurrency)
        {
        case MoneyCurrency.Won:
            strMoney = "￦" + strMoney;
            break;
        case MoneyCurrency.Dollar:
            strMoney = "＄" + strMoney;
            break;
        case MoneyCurrency.Yen:
            strMoney = "￥" + strMoney;
            break;
        }

        if (minus)
        {
            strMoney = "-" + strMoney;
        }
        else if (useSign)
        {
            strMoney = "+" + strMoney;
        }

        return strMoney;
    }

    /// <summary>
    /// Unlike MoneyFormat there is no grouping or unit suffix. The absolute value is printed with
    /// double's default ToString in the current culture, then the currency symbol and minus sign
    /// are added in front.
    /// </summary>
    public static string CashFormat(double money, MoneyCurrency moneyCurrency)
    {
        string strMoney = string.Empty;
        bool minus = (0 > money);

        if (minus)
        {
            money *= -1;
        }

        strMoney = money.ToString();

        switch (moneyCurrency)
        {
        case MoneyCurrency.Won:
            strMoney = "￦" + strMoney;
            break;
        case MoneyCurrency.Dollar:
            strMoney = "＄" + strMoney;
            break;
        case MoneyCurrency.Yen:
            strMoney = "￥" + strMoney;
            break;
        default :break;
        }

        if (minus)
        {
            strMoney = "-" + strMoney;
        }

        return strMoney;
    }

    /// <summary>
    /// Surrounding whitespace and letter case are ignored, so " Yes " and "OK" count as true; any
    /// other text is false.
    /// </summary>
    public static bool IsExplicitTrue(string str)
    {
        str = str.Trim().ToLower();
        if (str == "true" || str == "ok" || str == "yes" || str == "1")
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calls SetActive only when the object's own active flag differs from the requested value.
    /// This reads activeSelf, so it changes the object's own flag even when a parent keeps it
    /// hidden in the hierarchy.
    /// </summary>
    public static void SetActive(GameObject gameObject, bool value)
    {
        if (null == gameObject)
        {
            return;
        }

        if (true == value)
        {
            if (false == gameObject.activeSelf)											// Unity 4.5 Api
            {
                gameObject.SetActive(true);
            }
        }
        else
        {
            if (true == gameObject.activeSelf)											// Unity 4.5 Api
            {
                gameObject.SetActive(false);
            }
        }
    }

    public static void SetActive(MonoBehaviour monoObject, bool value)
    {
        if (null == monoObject)
        {
            return;
        }

        SetActive(monoObject.gameObject, value);
    }

    /// <summary>
    /// Uses the widget's cached GameObject reference instead of the component's gameObject
    /// property.
    /// </summary>
    public static void SetActive(UIWidget widget, bool value)
    {
        if (null == widget)
        {
            return;
        }

        SetActive(widget.cachedGameObject, value);
    }

    public static void SetActive(Animation animation, bool value)
    {
        if (null == animation)
        {
            return;
        }


        SetActive(animation.gameObject, value);
    }

    public static void SetActive(UIButton button, bool value)
    {
        if (null == button)
        {
            return;
        }


        SetActive(button.gameObject, value);
    }

    /// <summary>
    /// Only the first Collider found is switched. Objects without a Collider are left untouched.
    /// </summary>
    public static void SetEnable(GameObject gameObject, bool value)
    {
        if (null == gameObject || null == gameObject.GetComponent<Collider>())
        {
            return;
        }
        gameObject.GetComponent<Collider>().enabled = value;
    }

    /// <summary>
    /// Switches every Collider and every UIButton component on the button's own object and
    /// refreshes their tint immediately.
    /// </summary>
    public static void SetButtonEnable(UIButton button, bool value)
    {
        if (null == button)
        {
            return;
        }


        var collider = button.GetComponents<Collider>();
        if (collider != null)
        {
            for (int i = 0; i < collider.Length; ++i)
            {
                collider[i].enabled = value;
            }
        }
        var enableToggle = button.GetComponents<UIButton>();
        for (int i = 0; i < enableToggle.Length; ++i)
        {
            enableToggle[i].isEnabled = value;
            enableToggle[i].UpdateColor(value, true);
        }

        if (false == value)
        {
            // A disabled button that is still the UICamera selection is deselected, so it no
            // longer holds the selected state.
            if (UICamera.selectedObject == button.gameObject)
            {
                UICamera.selectedObject = null;
            }
        }
    }

    /// <summary>
    /// When the object has no UIButton, the null check in the UIButton overload makes this call do
    /// nothing.
    /// </summary>
    public static void SetButtonEnable(GameObject button, bool value)
    {
        if (null == button)
        {
            return;
        }

        UIButton com = button.GetComponent<UIButton>();
        SetButtonEnable(com, value);
    }

    public static void SetText(UILabel label, string str)
    {
        if (null == label)
        {
            return;
        }

        label.text = str;
    }

    /// <summary>
    /// The object is deactivated first, then its Animation is stopped and rewound to the start. A
    /// missing Animation component is not checked here.
    /// </summary>
    public static void StopAnimation(GameObject ani)
    {
        if (null != ani)
        {
            SetActive(ani, false);
            ani.GetComponent<Animation>().Stop();
            ani.GetComponent<Animation>().Rewind();
        }
    }

    /// <summary>
    /// Restarts the default clip from the beginning and returns that clip's length in seconds,
    /// which callers can use to time follow-up actions; a null object returns 0.
    /// </summary>
    public static float PlayAnimation(GameObject ani)
    {
        if (null != ani)
        {
            SetActive(ani, true);
            ani.GetComponent<Animation>().Stop();
            ani.GetComponent<Animation>().Play();
            return ani.GetComponent<Animation>().clip.length;
        }

        return 0.0f;
    }

    public static float PlayAnimation(Animation ani)
    {
        if (null != ani)
        {
            SetActive(ani, true);
            ani.Stop();
            ani.Play();
            return ani.clip.length;
        }

        return 0.0f;
    }

    /// <summary>
    /// Plays the named animation but returns the length of the default clip, or 0 when no default
    /// clip is set.
    /// </summary>
    public static float PlayAnimation(Animation ani, string animationName)
    {
        if (null != ani)
        {
            SetActive(ani, true);
            ani.Stop();
            ani.Play(animationName);
            return ani.clip != null ? ani.clip.length : 0f;
        }

        return 0.0f;
    }

    /// <summary>
    /// Searches the object and its children for the first Animation. With rewind set, that
    /// animation is reset to its start before playing. The return value is the default clip's
    /// length, or 0 when no object or Animation is found.
    /// </summary>
    public static float PlayAnimation(GameObject gameObject, string animationName, bool rewind = false)
    {
        if (null != gameObject)
        {
            SetActive(gameObject, true);
            Animation ani = gameObject.GetComponentInChildren<Animation>();
            if (null != ani)
            {
                ani.Stop();
                if (true == rewind)
                {
                    ani.Rewind();
                }

                ani.Play(animationName);
                return ani.clip.length;
            }
        }

        return 0.0f;
    }

    /// <summary>
    /// Same search and playback as the named PlayAnimation overload, but returns the Animation
    /// component (or null) so the caller can inspect or control it afterwards.
    /// </summary>
    public static Animation PlayAnimationAndReturnAni(GameObject gameObject, string animationName, bool rewind = false)
    {
        if (null != gameObject)
        {
            SetActive(gameObject, true);
            Animation ani = gameObject.GetComponentInChildren<Animation>();
            if (null != ani)
            {
                ani.Stop();
                if (true == rewind)
                {
                    ani.Rewind();
                }

                ani.Play(animationName);
                return ani;
            }
        }

        return null;
    }

    /// <summary>
    /// Jumps the playing clips (the default clip when none plays) to their last frame.
    /// </summary>
    public static void ShowAnimationLastState(Animation ani)
    {
        if (null == ani)
        {
            return;
        }

        bool playing = false;
        // Every enabled state is treated as playing and moved to its end.
        foreach (AnimationState state in ani)
        {
            if (state.enabled)
            {
                state.normalizedTime = 1f;
                playing = true;
            }
        }

        if (false == playing && null != ani.clip)
        {
            ani.Play(ani.clip.name);
            ani[ani.clip.name].normalizedTime = 1f;
        }

        // Sample applies the pose at the set times right away, without waiting for the next
        // animation update.
        ani.Sample();
    }

    /// <summary>
    /// Finds the object by the given tag and switches its BlurEffect component. Nothing happens
    /// when no such object or component exists.
    /// </summary>
    public static void SetBlur(bool _enable, string _camera)
    {
        GameObject gameCamera = GameObject.FindGameObjectWithTag(_camera);
        if (null != gameCamera)
        {
            BlurEffect blur = gameCamera.GetComponent<BlurEffect>();
            if (null != blur)
            {
                blur.enabled = _enable;
            }
        }
    }

    /// <summary>
    /// The Color's 0–1 channels are converted to bytes through Color32. Alpha is left out, so
    /// opaque red gives "FF0000".
    /// </summary>
    public static string ColorToHex(Color color)
    {
        Color32 c = color;
        return string.Format("{0:X2}{1:X2}{2:X2}", c.r, c.g, c.b);
    }

    public static string Color32ToHex(Color32 color)
    {
        return string.Format("{0:X2}{1:X2}{2:X2}", color.r, color.g, color.b);
    }

    public static string LocalAddress()
    {
        string addr = string.Empty;
        addr = Network.player.ipAddress;
        return addr;
    }

    /// <summary>
    /// Resolves the host through DNS and returns the last address in the resolved list. If the list
    /// is empty, the host name itself is returned.
    /// </summary>
    public static string AddressByHostName(string hostName)
    {
        string address = hostName;
        System.Net.IPHostEntry entry = System.Net.Dns.GetHostEntry(hostName);

        for (int index = 0; entry.AddressList.Length > index; ++index)
        {
            address = entry.AddressList[index].ToString();
        }

        return address;
    }

    /// <summary>
    /// Packs the four address bytes into a uint using BitConverter's platform byte order, not
    /// network order.
    /// </summary>
    public static uint IP2UINT(string ipAddress)
    {
        return BitConverter.ToUInt32(System.Net.IPAddress.Parse(ipAddress).GetAddressBytes(), 0);
    }

    /// <summary>
    /// Every value except the device model is converted to a string, so consumers read all entries
    /// as text.
    /// </summary>
    public static Hashtable GetHardwareSpec()
    {
        Hashtable hardware = new Hashtable();
        hardware["deviceModel"] = SystemInfo.deviceModel;
        hardware["maxTextureSize"] = SystemInfo.maxTextureSize.ToString();
        hardware["graphicsMemorySize"] = SystemInfo.graphicsMemorySize.ToString();
        hardware["graphicsShaderLevel"] = SystemInfo.graphicsShaderLevel.ToString();
        hardware["supportsImageEffects"] = SystemInfo.supportsImageEffects.ToString();
        hardware["supportsRenderTextures"] = SystemInfo.supportsRenderTextures.ToString();
        hardware["supportsComputeShaders"] = SystemInfo.supportsComputeShaders.ToString();

        return hardware;
    }

    public static bool SupportWaterEffect()
    {
        bool supported = false;

        return supported;
    }

    /// <summary>
    /// Splits on the delimiter, then splits each piece on the pair character. With '&amp;' and '=',
    /// "a=1&amp;b=2" gives {a:1, b:2}. A piece like "c=3=4" or "d" is skipped because it does not
    /// split into exactly two parts. A repeated key makes Dictionary.Add throw.
    /// </summary>
    public static Dictionary<string, string> CommonParse(string rawMessage, char delimiter, char pair)
    {
        Dictionary<string, string> json = new Dictionary<string, string>();
        string[] split = rawMessage.Split(delimiter);
        for (int index = 0; split.Length > index; ++index)
        {
            string[] message = split[index].Split(pair);

            if (2 == message.Length)
            {
                json.Add(message[0], message[1]);
            }
        }

        return json;
    }

    public static string MaskEmail(string email)
    {
        int atIndex = email.IndexOf("@");

        if (atIndex <= 0)
        {
            return email;
        }

        string nameOnly = email.Substring(0, atIndex);

        return MaskName(nameOnly) + email.Substring(atIndex);
    }

    /// <summary>
    /// Names of one to three characters keep the first character and star the rest, so "abc"
    /// becomes "a**". Longer names keep the first three and star the remainder, so "abcdef" becomes
    /// "abc***".
    /// </summary>
    public static string MaskName(string name)
    {
        string maskedName = null;

        if (1 <= name.Length && name.Length <= 3)
        {
            string padding = "**";
            maskedName = name.Substring(0, 1) + padding.Substring(0, name.Length - 1);
        }
        else
        {
            string paddingString = string.Empty;
            for (int index = 0; index < name.Length - 3; ++index)
            {
                paddingString += '*';
            }

            maskedName = name.Substring(0, 3) + paddingString;
        }

        return maskedName;
    }

    /// <summary>
    /// Returns false as soon as any entry of the forbidden list appears in the text; the check is
    /// case-sensitive. Returns true when no entry is found.
    /// </summary>
    public static bool ForbiddenCheck(string text)
    {
        for (int i = 0; i < CommonDefine.forbidden.Length; ++i)
        {
            if (true == text.Contains(CommonDefine.forbidden[i]))
            {// 금지단어가 있을때
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Maps a game serial number to a money-kind number. Only the MATGO game gives 1, and every
    /// other value, including serials not listed, gives 2.
    /// </summary>
    public static int GetMSN(uint ssn)
    {
        int msn = 2;

        switch ((zalderen.GALVELIOGameSSN)ssn)
        {// 서브게임 일련 번호.
            case zalderen.GALVELIOGameSSN.NGSSN_7POKER:
            case zalderen.GALVELIOGameSSN.NGSSN_LOWBADUKI:
            case zalderen.GALVELIOGameSSN.NGSSN_BLACKJACK_MULTI:
            case zalderen.GALVELIOGameSSN.NGSSN_BACCARAT:
            case zalderen.GALVELIOGameSSN.NGSSN_BLACKJACK:
            case zalderen.GALVELIOGameSSN.NGSSN_VIDEOPOKER:
                {//포커
                    msn = 2;
                }
                break;
            case zalderen.GALVELIOGameSSN.NGSSN_MATGO:
                {//고스톱
                    msn = 1;
                }
                break;
            case zalderen.GALVELIOGameSSN.NGSSN_VIPPOKER:
            case zalderen.GALVELIOGameSSN.NGSSN_VIPLOWBADUKI:
            case zalderen.GALVELIOGameSSN.NGSSN_SLOTMACHINE_A00:
                {//포커
                    msn = 2;
                }
                break;
        }

        return msn;
    }

    /// <summary>
    /// Money kind 1 reads the gostop balance; every other value reads the poker balance.
    /// </summary>
    public static long GetMoney(int msn)
    {
        long money = 0;
        switch (msn)
        {
            default: // poker money
                {
                    money = DataPool.MyInfo.Instance.PokerMoney;
                }
                break;
            case 1: // gostop money
                {
                    money = DataPool.MyInfo.Instance.GostopMoney;
                }
                break;

            case 2: // poker money
                {
                    money = DataPool.MyInfo.Instance.PokerMoney;
                }
                break;
        }

        return money;
    }

    /// <summary>
    /// Returns the Timestamp of the first Slot3 whose Index equals msn, walking the list from the
    /// front. Returns 0 when none matches.
    /// </summary>
    public static long GetMoneyFromList(LinkedList<Slot3> list, int msn)
    {
        for (LinkedListNode<Slot3> node = list.First; null != node; node = node.Next)
        {
            Slot3 money = node.Value;
            if (money.Index == msn)
            {
                return money.Timestamp;
            }
        }

        return 0;
    }

    /// <summary>
    /// The digits of the long are parsed as a UTC time in the fixed 14-digit pattern and converted
    /// to local time. On a FormatException the current UTC time is returned instead, and it is not
    /// converted to local time.
    /// </summary>
    public static DateTime ConvertUTCtoLocalDateTime(long utcDateTime)
    {
        //utcDateTime ( type: long ) format : yyyyMMddHHmmss
        DateTime localDateTime = DateTime.UtcNow;

        try
        {
            localDateTime = DateTime.ParseExact(utcDateTime.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture).ToLocalTime();
        }
        catch (FormatException)
        {
            // Invalid data give to parse
        }

        return localDateTime;
    }

    public static string ConverTimeToString(DateTime dateTime)
    {
        return dateTime.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string ConverTimeToString(long utcDateTime)
    {
        DateTime convertedTime = ConvertUTCtoLocalDateTime(utcDateTime);

        return ConverTimeToString(convertedTime);
    }

    /// <summary>
    /// Produces the same 14-digit pattern that ConvertUTCtoLocalDateTime parses, but it does not
    /// convert the time to or from UTC.
    /// </summary>
    public static long ConvertTimeToLong(DateTime dateTime)
    {
        return Convert.ToInt64(dateTime.ToString("yyyyMMddHHmmss"));
    }

    public static void SetLastUSN(int usn)
    {
        PlayerPrefs.SetInt("LastPlayerUSN", usn);
    }

    /// <summary>
    /// PlayerPrefs returns 0 when no USN has been stored yet.
    /// </summary>
    public static int GetLastUSN()
    {
        return PlayerPrefs.GetInt("LastPlayerUSN");
    }

    /// <summary>
    /// Appending the current user's USN gives each user a separate PlayerPrefs key for the same
    /// prefix.
    /// </summary>
    public static string GetStringConcatUSN(string prefix)
    {
        string userUSN = DataPool.MyInfo.Instance.USN.ToString();
        return prefix + userUSN;
    }

    /// <summary>
    /// Returns an empty string when the table is null or has no such key, and the value's ToString
    /// otherwise.
    /// </summary>
    public static string GetTableData(Hashtable table, string key)
    {
        if (null != table && table.ContainsKey(key))
        {
            return table[key].ToString();
        }

        return string.Empty;
    }

    public static string GetTableData(Dictionary<string, object> table, string key)
    {
        if (null != table && table.ContainsKey(key))
        {
            return table[key].ToString();
        }

        return string.Empty;
    }

    /// <summary>
    /// A name that matches one of the eight defaults, ignoring case, is returned with its original
    /// casing. An empty or unknown name gets a random default chosen from the same eight.
    /// </summary>
    public static string ValidProfileImage(string image)
    {
        // 기본 프로필 이미지는 8개 이미지만 사용 합니다.
        string[] defaultImageName = {"chavatar-01","chavatar-02","chavatar-03","chavatar-04","chavatar-05","chavatar-06","chavatar-07","chavatar-08"};

        // 등록 이미지가 기본 이미지 목록에 있는지 확인.
        if (false == string.IsNullOrEmpty(image))
        {
            for (int i = 0; i < defaultImageName.Length; ++i)
            {// 대소문자 구분 없이 이름이 일치하면 그대로 사용
                if (image.ToLower() == defaultImageName[i])
                {
                    return image;
                }
            }
        }

        // 이미지가 없거나 목록에 포함되어 있지 않다면.
        // 기본 이미지를 부여 합니다. 중복 시키지 않도록 랜덤 해서 부여.
        System.Random random = new System.Random();
        return defaultImageName[random.Next(0, defaultImageName.Length)];
    }

    public static string GetDefaultAvatar()
    {
        return "chavatar-00";
    }

    public static string GetInviteFriendMessage()
    {
        string baseMessage = string.Empty;
        baseMessage = ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("invitefriendmsg.En");
        // Turns literal backslash-n sequences stored in config into real line breaks.
        baseMessage = baseMessage.Replace("\\n", "\n");
        string replace = "{code}";
        string setCode = ZalbeZa<CommunityInfo>.Instance.InviteCode;
        // Looks for the lowercase placeholder first, then the uppercase one. If neither is
        // present, the invite code is appended on a new line.
        if (0 > baseMessage.IndexOf(replace))
        {
            replace = replace.ToUpper();
        }

        if (0 <= baseMessage.IndexOf(replace))
        {
            baseMessage = baseMessage.Replace(replace, setCode);
        }
        else
        {
            baseMessage = baseMessage + "\n" + setCode;
        }

        return baseMessage;
    }

    public static bool IsValidEmail(string strIn)
    {
        if(string.IsNullOrEmpty(strIn))
        {
            return false;
        }
            
        // Return true if strIn is in valid e-mail format. 
        return Regex.IsMatch(strIn,
            @"^([\w-\.]+)@((\[[0-9]{1,3}" +
            @"\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}" +
         @"|[0-9]{1,3})(\]?)$");
    }

    // 6~14 자리
    // 영문 대소문자, 숫자
    public static bool IsValidPassword(string strIn)
    {
        // Null, empty and all-blank input are rejected before the length check.
        if (strIn == null || strIn.Equals(string.Empty) || strIn.Trim().Equals(string.Empty))
        {
            return false;
        }

        if(strIn.Length < 6 || strIn.Length > 14)
        {
            return false;
        }

        if(strIn != strIn.Replace(" ", string.Empty))
        {
            return false;
        }

        // Accepts only ASCII letters and digits across the whole string, so "abc123" passes and
        // "abc_12" fails.
        return Regex.IsMatch(strIn, "^[a-zA-Z0-9]*$");
    }

    public static string GameName(uint ssn)
    {
        // The serial is zero-padded to three digits, so ssn 7 looks up "Game.Name.SSN_007".
        return SettingSystem.Instance.Localize(string.Format("Game.Name.SSN_{0:D3}", ssn));
    }

    public static string GameName(uint ssn, uint category)
    {
        return SettingSystem.Instance.Localize(string.Format("Game.Name.SSN_{0:D3}.{1}", ssn, category));
    }

    /// <summary>
    /// Values above 99 are capped as "99+"; smaller values, including negatives, are returned as
    /// plain numbers.
    /// </summary>
    public static string GetValidNotificationCount(int count)
    {
        if (count <= 99)
        {
            return count.ToString();
        }

        return "99+";
    }

    public static bool IsMultiGame(uint ssn)
    {
        // Serials 102 and 103 count as multi-player games, as do slot machine tournaments.
        return ( 102u == ssn
              || 103u == ssn
              || SlotMachineCommon.IsTournament((zalderen.GALVELIOGameSSN)ssn) );
    }

    public static bool IsMultiGamePlayMode()
    {
        // Outside the GameIn state this is always false, whatever the current game serial is.
        if (Sequence.ClientState.GameIn != NmZalderenMonoSingleton<Sequence>.Instance.State)
        {// 게임에 입장한 상태가 아니라면.
            return false;
        }
        return (IsMultiGame(ZalbeZa<GameDataMan>.Instance.GetGSSN()) && NmZalderenMonoSingleton<GameModule>.Instance.IsGamePlayMode());
    }

    public static bool IsPossibleJoinGame(uint ssn)
    {
        return (102u == ssn
             || 103u == ssn);
    }

    /// <summary>
    /// Only rooms whose Width (the game serial) passes IsPossibleJoinGame qualify. Joining is
    /// allowed when the client is not in a game, or when it is in a game but the target room is not
    /// the current one.
    /// </summary>
    public static bool IsPossibleJoin(Size3D roomID)
    {
        bool possibleJoin = false;

        if (IsPossibleJoinGame(roomID.Width))// 하드 코딩은 지양하고 있으나, 
        {// 현 시점에서는 참여 가능한 게임만 허용.
            // 메인 화면에 있거나
            if (NmZalderenMonoSingleton<Sequence>.Instance.State != Sequence.ClientState.GameIn
             || (Sequence.ClientState.GameIn == NmZalderenMonoSingleton<Sequence>.Instance.State
            // 게임에 입장해 있고
             && false == ZalbeZa<GameDataMan>.Instance.IsCurrentRoom(roomID)))
            // 현재 방 정보와 진행하고자 하는 방이 다를 때
            {
                possibleJoin = true;
            }
        }

        return possibleJoin;
    }

    public static bool IsSportsBookPlaying()
    {
        return (ZalbeZa<GameDataMan>.Instance.GetGSSN() == 600u);
    }

    /// <summary>
    /// For the sports book, all-in means the poker balance is below the minimum stake. A game
    /// serial of 0 returns false. Otherwise all-in means the table's minimum bet exceeds the
    /// player's total money.
    /// </summary>
    public static bool AllinState()
    {
        bool isAllinState = false;
        // true : allin
        if (IsSportsBookPlaying())
        {
            isAllinState = DataPool.MyInfo.Instance.PokerMoney < (long)SportsBookUtil.BetSlipStakeMinimum;
        }
        else
        {
            if (ZalbeZa<GameDataMan>.Instance.GetGSSN() == 0)
            {
                return false;
            }
            else
            {
                isAllinState = ZalbeZa<GameDataMan>.Instance.Rule_MinBetMoney() > GameDefine.MyTotalMoney;
            }
        }

        return isAllinState;
    }

    /// <summary>
    /// Reads and writes the device clipboard through the UniPasteBoard plugin each time the
    /// property is used.
    /// </summary>
    public static string clipboard
    {
        get
        {
            return UniPasteBoard.GetClipBoardString();
        }

        set
        {
            UniPasteBoard.SetClipBoardString(value);
        }
    }

    public static string RoomPrefixToString(this Size2D roomPrefix)
    {
        return string.Format("{0} {1}", roomPrefix.Width, roomPrefix.Height);
    }

    /// <summary>
    /// Expects "Width Height" separated by a single space, the form RoomPrefixToString writes. Only
    /// a FormatException resets both fields to 0; other parse failures propagate to the caller.
    /// </summary>
    public static Size2D ToRoomPrefix(this string roomString)
    {
        Size2D roomPrefix = new Size2D();

        string[] items = roomString.Split(' ');

        try
        {
            roomPrefix.Width = uint.Parse(items[0]);
            roomPrefix.Height = uint.Parse(items[1]);
        }
        catch (FormatException)
        {
            roomPrefix.Width = 0;
            roomPrefix.Height = 0;
        }

        return roomPrefix;
    }


    /// <summary>
    /// A null comparison target is unequal; otherwise both Width and Height must match.
    /// </summary>
    public static bool RoomPrefixEquals(this Size2D roomPrefix, Size2D comp)
    {
        if (null == comp)
        {
            return false;
        }

        if (roomPrefix.Width != comp.Width)
        {
            return false;
        }

        if (roomPrefix.Height != comp.Height)
        {
            return false;
        }

        return true;
    }

    public static string RoomIDToString(this Size3D roomID)
    {
        return string.Format("{0} {1} {2}", roomID.Width, roomID.Height, roomID.Depth);
    }

    /// <summary>
    /// Expects "Width Height Depth", the form RoomIDToString writes. As with ToRoomPrefix, only a
    /// FormatException resets all three fields to 0.
    /// </summary>
    public static Size3D ToRoomID(this string roomString)
    {
        Size3D roomID = new Size3D();

        string[] items = roomString.Split(' ');
        try
        {
            roomID.Width = uint.Parse(items[0]);
            roomID.Height = uint.Parse(items[1]);
            roomID.Depth = uint.Parse(items[2]);

        }
        catch (FormatException)
        {
            roomID.Width = 0;
            roomID.Height = 0;
            roomID.Depth = 0;
        }

        return roomID;
    }

    public static bool RoomIDEquals(this Size3D roomID, Size3D comp)
    {
        if (null == comp)
        {
            return false;
        }

        if (roomID.Width != comp.Width)
        {
            return false;
        }

        if (roomID.Height != comp.Height)
        {
            return false;
        }

        if (roomID.Depth != comp.Depth)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The match is case-sensitive and accepts the exact codes listed, mostly three-letter codes
    /// plus two Chinese region codes. The returned names match Unity's SystemLanguage member names.
    /// Any other code returns defaultValue.
    /// </summary>
    public static string ISOLanguageCode2Unity(string code, string defaultValue)
    {
        switch (code)
        {
            case "eng":
                return "English";
            case "jpn":
                return "Japanese";
            case "zh-tw":
                return "ChineseTraditional";
            case "tha":
                return "Thai";
            case "vie":
                return "Vietnamese";
            case "ind":
                return "Indonesian";
            case "spa":
                return "Spanish";
            case "por":
                return "Portuguese";
            case "fra":
                return "French";
            case "deu":
                return "German";
            case "msa":
                return "Malay";
            case "zh-cn":
                return "ChineseSimplified";
            case "tur":
                return "Turkish";
            case "ita":
                return "Italian";
            case "rus":
                return "Russian";
            case "hin":
                return "Hindi";
            default:
                return defaultValue;
        }
    }

    /// <summary>
    /// Only the exact strings "1" to "4" qualify; any other text, including padded or other
    /// numbers, does not.
    /// </summary>
    public static bool IsSpecialDiscountTargetUserClass(string userClass)
    {
        switch (userClass)
        {
            case "1":
            case "2":
            case "3":
            case "4":
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// 패키지 이름을 넘겨 주어 어플리케이션을 실행 하거나, 어플리케이션이 설치 되어있지 않을때 마켓(플레이 스토어)을 실행 합니다.
    /// 어플리케이션이 설치되어 있는 상황에서 마켓(플레이 스토어)을 실행 하기 위해서는 매개변수로 "market://details?id=com.nhn.android.line"
    /// 이런 형태로 넘겨 주면 됩니다.
    /// </summary>
    /// <param name="packageName"></param>
    public static void LaunchWebLink(string packageName, string intentParam = "")
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;
        try
        {
            // The package manager returns null for a package that is not installed, which leads to
            // the store branch below.
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
        }
        catch (System.Exception)
        {
            // ignore exception
        }

        if (null == launchIntent)
        {
            string url = "https://play.google.com/store/apps/details?id=" + packageName;
            AndroidJavaObject intent1 = new AndroidJavaObject("android.content.Intent", new object[] { "android.intent.action.VIEW" });

            // Restricting the intent to the Play Store app makes the store app, rather than a
            // browser, open the details page.
            intent1.Call<AndroidJavaObject>("setPackage", "com.android.vending");

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", url);

            intent1.Call<AndroidJavaObject>("setData", uriObject);

            currentActivity.Call("startActivity", intent1);
        }
        else
        {
            // When intentParam is given, it is parsed as a URI and passed as the launch intent's
            // data.
            if (false == intentParam.Equals(string.Empty))
            {
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", intentParam);

                launchIntent.Call<AndroidJavaObject>("setData", uriObject);
            }
            currentActivity.Call("startActivity", launchIntent);
        }
    }

    /// <summary>
    /// Returns null when the path does not load a GameObject. Assigning transform.parent keeps the
    /// world position, so the prefab's local position, scale and rotation are copied afterwards to
    /// place the clone relative to the parent.
    /// </summary>
    public static GameObject LoadResourceClone(string path, Transform parent)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        GameObject result = null;
        if (null != prefab)
        {
            result = MonoBehaviour.Instantiate(prefab) as GameObject;
            result.transform.parent = parent;
            result.transform.localPosition = prefab.transform.localPosition;
            result.transform.localScale = prefab.transform.localScale;
            result.transform.localRotation = prefab.transform.localRotation;
        }

        return result;
    }

    /// <summary>
    /// Reuses an existing child, including inactive ones, that has component T; only when none
    /// exists is a new clone loaded. isClone tells the caller which of the two happened.
    /// </summary>
    public static GameObject LoadResourceClone<T>(string path, Transform parent, out bool isClone)
        where T : MonoBehaviour
    {
        isClone = false;

        T sh = parent.GetComponentInChildren<T>(true);
        if (null != sh)
        {
            return sh.gameObject;
        }

        isClone = true;
        return LoadResourceClone(path, parent);
    }

    public static GameObject LoadResourceClone<T>(string path, Transform parent)
        where T : MonoBehaviour
    {
        T sh = parent.GetComponentInChildren<T>(true);
        if (null != sh)
        {
            return sh.gameObject;
        }

        return LoadResourceClone(path, parent);
    }

    public static string GetDownloadImageName(string spriteName, string ext = "png")
    {
        // Joins the configured image server base, the sprite name and the extension, so base "B/"
        // with "icon" gives "B/icon.png".
        return string.Format("{0}{1}.{2}", ZalbeZa<GalvelioConfig>.Instance.GetGameConfig("membership.imagefileserver"), spriteName, ext);
    }

    /// <summary>
    /// Stores the current time as whole seconds since the Unix epoch under a per-user key.
    /// </summary>
    public static void SetCoolTime(string key)
    {
        TimeSpan span = DateTime.UtcNow - (new DateTime(1970, 1, 1, 0, 0, 0));
        int nowsec = (int)span.TotalSeconds;

        PlayerPrefs.SetInt(GetStringConcatUSN(key), nowsec);
    }

    /// <summary>
    /// Returns false when no time was ever stored for this user and key. Otherwise it returns true
    /// while at most sec seconds have passed: stored at t with sec 60, a check at t+30 is true and
    /// a check at t+61 is false.
    /// </summary>
    public static bool IsCoolTime(string key, int sec)
    {
        if (PlayerPrefs.HasKey(GetStringConcatUSN(key)) == false)
        {
            return false;
        }

        TimeSpan span = DateTime.UtcNow - (new DateTime(1970, 1, 1, 0, 0, 0));
        int nowsec = (int)span.TotalSeconds;
        int inputsec = PlayerPrefs.GetInt(GetStringConcatUSN(key));
        int intervalsec = nowsec - inputsec;

        return intervalsec <= sec;
    }
}
