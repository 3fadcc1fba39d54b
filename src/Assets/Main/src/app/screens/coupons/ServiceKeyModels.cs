/*
 * Plain serializable shapes for the decoded coupon reply: a status, a key, a failure reason and a
 * list of typed reward entries.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.screens.coupons
{
    [Serializable]
    public class CouponVo
    {
        public string status;
        public string key;
        public string reason;
        public List<CouponResultTypeVo> result = new List<CouponResultTypeVo>();
    }

    [Serializable]
    public class CouponResultTypeVo
    {
        public string type;
        public string value;
    }
}
