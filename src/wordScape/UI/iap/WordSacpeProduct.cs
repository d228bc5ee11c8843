/*
 * A serializable purchase catalog. A static table of Google product entries pairs each store id
 * with the coins granted, a price and an analytics id. type numbers the entries 1 to 13 in table
 * order, while analyticsId runs 1–6, 11–14 and 21–23, so neither can be computed from the other.
 */
using System;
using UnityEngine;

namespace wordScape.UI.iap
{
  [Serializable]
  public class WordSacpeProduct
  {
    /// <summary>
    /// The last three entries sell 3000, 6500 and 18750 coins at 1.99, the same coin counts as
    /// types 4, 5 and 6.
    /// </summary>
    public static readonly WordSacpeProduct[] ALL_GOOGLE_PRODUCT =
    {
      new WordSacpeProduct() {type = 1, id = "com.crazy.letter.wordfind.tie1", coin = 250, price = 0.99f, analyticsId = 1},
      new WordSacpeProduct() {type = 2, id = "com.crazy.letter.wordfind.tie3", coin = 750, price = 2.99f, analyticsId = 2},
      new WordSacpeProduct() {type = 3, id = "com.crazy.letter.wordfind.tie5", coin = 1500, price = 4.99f, analyticsId = 3},
      new WordSacpeProduct() {type = 4, id = "com.crazy.letter.wordfind.tie10", coin = 3000, price = 9.99f, analyticsId = 4},
      new WordSacpeProduct() {type = 5, id = "com.crazy.letter.wordfind.tie20", coin = 6500, price = 19.99f, analyticsId = 5},
      new WordSacpeProduct() {type = 6, id = "com.crazy.letter.wordfind.tie50", coin = 18750, price = 49.99f, analyticsId = 6},
      new WordSacpeProduct() {type = 7, id = "com.crazy.letter.wordfind.tie2s", coin = 1000, price = 1.99f,analyticsId = 11},
      new WordSacpeProduct() {type = 8, id = "com.crazy.letter.wordfind.tie5s", coin = 2500, price = 4.99f,analyticsId = 12},
      new WordSacpeProduct() {type = 9, id = "com.crazy.letter.wordfind.tie10s", coin = 5000, price = 9.99f,analyticsId = 13},
      new WordSacpeProduct() {type = 10, id = "com.crazy.letter.wordfind.tie20s", coin = 10000, price = 19.99f,analyticsId = 14},
      new WordSacpeProduct() {type = 11, id = "com.crazy.letter.wordfind.bigsale1", coin = 3000, price = 1.99f,analyticsId = 21},
      new WordSacpeProduct() {type = 12, id = "com.crazy.letter.wordfind.bigsale2", coin = 6500, price = 1.99f,analyticsId = 22},
      new WordSacpeProduct() {type = 13, id = "com.crazy.letter.wordfind.bigsale3", coin = 18750, price = 1.99f,analyticsId = 23},
    };

    public int type;
    public string id;
    public int coin;
    /// <summary>
    /// The price is a float, so values such as 0.99 are approximate and should not be compared
    /// exactly.
    /// </summary>
    public float price;

    public int analyticsId;
  }
}
