// Stand-in of outside namespaces that src imports but uses nothing from (Unity IAP, SRF, SimpleJSON, the Facebook SDK
// 7 namespace): one empty type each, so that the using directive resolves. No purchase SDK is called by src; its
// billing goes through its own plug-in wrappers, whose Android calls answer nothing here, so nothing is ever paid.
namespace UnityEngine.Purchasing { public static class PurchasingPlaceholder { } }
namespace SRF { public static class SRFPlaceholder { } }
namespace SimpleJSON { public static class SimpleJSONPlaceholder { } }
namespace Facebook.Unity { public static class FacebookUnityPlaceholder { } }
