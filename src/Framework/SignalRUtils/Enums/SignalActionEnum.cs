/*
 * Action kinds sent with broadcasts; each goes out as its name through ToString, such as
 * "UPDATED".
 */
namespace SERP.Framework.SignalRUtils.Enums {
    public enum SignalActionEnum {
        UPDATED
    }
}
