// Stand-in for the game's PHP server: the market, where players sell items and crystals to each other for coins.
using System.Linq;

public partial class GameServer
{
    // is item (1) or crystal (0) and its id, amount and price per unit: the goods leave the seller for a new offer
    string CreateMarketOfferForItem(Request r)
    {
        Account a = r.account;
        if (a == null) return "error";
        string[] item = Decode(r["sendData_0"], 2), offer = Decode(r["sendData_1"], 2);
        var o = new MarketOffer { id = NextId(), sellerId = a.id, isItem = item[0] == "1", itemId = int.Parse(item[1]),
            amount = int.Parse(offer[0]), pricePerUnit = int.Parse(offer[1]) };
        if (o.amount < 1 || !MoveGoods(a, o, -o.amount)) return "error";
        offers.Add(o);
        return "success";
    }

    // offer id and amount: the buyer's coins go to a sale for the seller to claim, the goods to the buyer
    string PurchaseOnGlobalMarket(Request r)
    {
        Account a = r.account;
        string[] purchase = Decode(r["sendData_0"], 2);
        MarketOffer o = offers.FirstOrDefault(x => x.id == int.Parse(purchase[0]));
        int amount = int.Parse(purchase[1]), coins = amount * (o?.pricePerUnit ?? 0);
        if (a == null || o == null || amount < 1 || amount > o.amount || a.coins < coins || !MoveGoods(a, o, amount)) return "error";
        a.coins -= coins;
        a.profile[4] += coins;
        o.amount -= amount;
        if (o.amount == 0) offers.Remove(o);
        sales.Add(new MarketSale { id = NextId(), sellerId = o.sellerId, itemId = o.itemId, isItem = o.isItem, amount = amount, coins = coins, date = NowText });
        return "success";
    }

    // the seller's offer: what is left of it goes back to the seller
    string DeleteOfferFromMarket(Request r)
    {
        Account a = r.account;
        MarketOffer o = offers.FirstOrDefault(x => x.id == r.Int("sendData_0") && x.sellerId == a?.id);
        if (o == null || !MoveGoods(a, o, o.amount)) return "error";
        offers.Remove(o);
        return "success";
    }

    // all open offers: id, seller, item id, is item, amount, price per unit
    string LoadMarketOffersIds(Request r) => r.account == null ? "error"
        : Records(offers.Select(o => Join(new object[] { o.id, o.sellerId, o.itemId, Flag(o.isItem), o.amount, o.pricePerUnit })));

    // the player's open offers: id, item id, amount, price per unit, is item
    string LoadOwnMarketOffersIds(Request r) => r.account == null ? "error"
        : Records(offers.Where(o => o.sellerId == r.account.id).Select(o => Join(new object[] { o.id, o.itemId, o.amount, o.pricePerUnit, Flag(o.isItem) })));

    // the player's last 25 sales, the newest first: id, item id, amount, coins, claimed, is item, date
    string LoadMarketNotificationIds(Request r) => r.account == null ? "error"
        : Records(sales.Where(s => s.sellerId == r.account.id).Reverse().Take(25)
            .Select(s => Join(new object[] { s.id, s.itemId, s.amount, s.coins, Flag(s.claimed), Flag(s.isItem), s.date })));

    // how many of the player's sales are not claimed yet
    string LoadMarketNotificationsIds(Request r) => r.account == null ? "error"
        : sales.Count(s => s.sellerId == r.account.id && !s.claimed).ToString();

    // a sale's id: its coins are paid to the seller once; answers the coins
    string ClaimMarketOffer(Request r)
    {
        MarketSale s = sales.FirstOrDefault(x => x.id == r.Int("sendData_0") && x.sellerId == r.account?.id && !x.claimed);
        if (s == null) return "error";
        s.claimed = true;
        r.account.coins += s.coins;
        return s.coins.ToString();
    }

    // goods of an offer into (amount above 0) or out of (below 0) the account's inventory or crystals
    static bool MoveGoods(Account a, MarketOffer o, int amount)
    {
        if (o.isItem) return amount > 0 ? AddItem(a, o.itemId, amount) : TakeItem(a, o.itemId, -amount);
        if (a.crystals[o.itemId] + amount < 0) return false;
        a.crystals[o.itemId] += amount;
        return true;
    }
}
