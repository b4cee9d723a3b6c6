/*
 * Holds the fixed table of gold packs, one price and gold amount per shop slot, indexed by
 * AGoldShopButton.m_iIndex.
 */
using UnityEngine;

public class GoldPrice {
    public struct GoldStuct {
        public int nGold;
        public float nPrice;
        /// <summary>
        /// Takes the price first and the gold second, the reverse of the field order. For example,
        /// (20.0f, 22000) gives 22000 gold for a price of 20.
        /// </summary>
        public GoldStuct(float price, int gold) {
            this.nGold = gold;
            this.nPrice = price;
        }
    }
    public static GoldStuct[] m_GoldPrice = {
                                                new GoldStuct(2.0f,2000),
                                                new GoldStuct(6.0f,6000),
                                                new GoldStuct(12.0f,12000),
                                                new GoldStuct(20.0f,22000),
                                                new GoldStuct(25.0f,27500),
                                                new GoldStuct(30.0f,39000)
                                            };
}
