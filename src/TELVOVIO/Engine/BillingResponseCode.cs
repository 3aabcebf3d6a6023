/*
 * Billing result codes. OK is 0, and the failure codes run from 1 to 8, with 2 unassigned.
 */
using TELVOVIO.Engine;

namespace TELVOVIO.Engine
{
    public enum BillingResponseCode
    {
        OK = 0,
        USER_CANCELED = 1,
        BILLING_UNAVAILABLE = 3,
        ITEM_UNAVAILABLE = 4,
        DEVELOPER_ERROR = 5,
        ERROR = 6,
        ALREADY_OWNED = 7,
        ITEM_NOT_OWNED = 8
    }
}
