/*
 * Struct carrying credit history as a byte array, a compressed string and a list of Int64 values;
 * in a default instance all three are null.
 */
using System;
using System.Collections.Generic;

namespace Assets.Main.src.app.model
{
    public struct HistoryCreditInfo
    {
        public byte[] Data;
        public string CompressedData;
        public List<Int64> CreditHistory;
    }
}
