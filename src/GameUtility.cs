using System;
using System.Collections.Generic;
using UnityEngine;
using PelviRio;

/// <summary>
/// Game-wide helpers: event and weekly card days, pack lookups by IAP product id, short forms of
/// numbers and prices, pooled effects.
/// </summary>
public static class GameUtility
{
    /// <summary>
    /// Set at start from the device's memory; low-memory devices get lighter images.
    /// </summary>
    public static bool isLowMemory;

    /// <summary>
    /// Day of the weekly card bought at tick that now falls on.
    /// </summary>
    public static long CalculateTheDayAfterTick(long tick, DateTime now)
    {
        // The day of the purchase is day 1.
        return (now.Date - new DateTime(tick).Date).Days + 1;
    }

    /// <summary>
    /// Whether time falls in the seasonal event.
    /// </summary>
    public static bool IsInEventTime(DateTime time)
    {
        return EventDay(time) < GameConstant.EventDays;
    }

    /// <summary>
    /// Days left until the seasonal event ends.
    /// </summary>
    public static int GetEventLeftDays()
    {
        return GameConstant.EventDays - EventDay(UnbiasedTime.Instance.Now());
    }

    /// <summary>
    /// Days since the start of the week's event (0 on its first day).
    /// </summary>
    static int EventDay(DateTime time)
    {
        return ((int)time.DayOfWeek - (int)GameConstant.EventStartDay + 7) % 7;
    }

    /// <summary>
    /// Days left until the weekend sale ends.
    /// </summary>
    public static int WeekEndLeftDays()
    {
        // The sale runs on Saturday and Sunday, counting today: 2 on Saturday, 1 on Sunday.
        return (7 - (int)UnbiasedTime.Instance.Now().DayOfWeek) % 7 + 1;
    }

    /// <summary>
    /// The pack sale bought with IAP product productId.
    /// </summary>
    public static GameDataPackSale GetPackageSale(string productId)
    {
        foreach (GameDataPackSale sale in GamePackSaleManager.Instance.PackSaleDic.Values)
        {
            if (sale.PlayId == productId)
            {
                return sale;
            }
        }
        return null;
    }

    /// <summary>
    /// Index of the pack option bought with IAP product productId.
    /// </summary>
    public static int GetPackageIndex(string productId)
    {
        return UnityIAPController.PackProductId.IndexOf(productId);
    }

    /// <summary>
    /// Index of the shop pack bought with IAP product productId.
    /// </summary>
    public static int GetShopPackageIndex(string productId)
    {
        return UnityIAPController.ShopPackItems.IndexOf(productId);
    }

    /// <summary>
    /// Index of the hot pack bought with IAP product productId.
    /// </summary>
    public static int GetHotPackageIndex(string productId)
    {
        return UnityIAPController.HotPackItems.IndexOf(productId);
    }

    /// <summary>
    /// The diamond product number of a diamond IAP product id.
    /// </summary>
    public static int SwitchDiamondIdToInt(string productId)
    {
        return Array.IndexOf(UnityIAPController.DiamondIds, productId.Replace(UnityIAPController.Prefix, string.Empty));
    }

    /// <summary>
    /// The store's localized price in a shorter form for the price labels: no spaces and no
    /// zero cents, e.g. "US$ 2.00" gives "US$2".
    /// </summary>
    public static string ShortenPriceString(string price)
    {
        price = price.Replace(" ", string.Empty).Replace("\u00A0", string.Empty);
        return price.EndsWith(".00") || price.EndsWith(",00") ? price.Substring(0, price.Length - 3) : price;
    }

    /// <summary>
    /// A count in a shorter form for the labels, e.g. thousands.
    /// </summary>
    public static string TransformToShorterForm(int number)
    {
        if (number >= 1000000)
        {
            return (number / 1000000) + "M";
        }
        if (number >= 10000)
        {
            return (number / 1000) + "K";
        }
        return number.ToString();
    }

    /// <summary>
    /// One of list, picked at random with the chances in prob (prob[i] for list[i]).
    /// </summary>
    public static T RandomFromList<T>(List<T> list, List<float> prob)
    {
        float total = 0f;
        foreach (float p in prob)
        {
            total += p;
        }
        float draw = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < list.Count - 1; i++)
        {
            draw -= prob[i];
            if (draw < 0f)
            {
                return list[i];
            }
        }
        return list[list.Count - 1];
    }

    /// <summary>
    /// Spawns the pooled effect name under layer at position, scale and rotation, and despawns it
    /// by itself when it has played; durationOverride, when positive, replaces the effect's own
    /// duration. callback runs when the effect ends.
    /// </summary>
    public static void PlayPooledAuto(string name, Transform layer, Vector3 position, Vector3 scale, Quaternion rotation, Callback callback = null, float durationOverride = -1f)
    {
        Transform effect = PoolManager.Spawn(name, position, rotation);
        effect.SetParent(layer, true);
        effect.localScale = scale;
        ParticleSystem particles = effect.GetComponent<ParticleSystem>();
        particles.Play();
        Singleton<UnityTimer>.Instance.StartTimer(durationOverride > 0f ? durationOverride : particles.duration, () =>
        {
            PoolManager.Despawn(effect);
            if (callback != null)
            {
                callback();
            }
        });
    }
}
