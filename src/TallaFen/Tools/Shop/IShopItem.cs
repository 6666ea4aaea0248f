using System;
using UnityEngine;

namespace TallaFen.Tools.Shop {
  public interface IShopItem {
    /// <summary>
    /// Fired when this item is activated.
    /// </summary>
    event Action<IShopItem> ItemActivated;

    /// <summary>
    /// Gives the current activation state of the item.
    /// </summary>
    bool IsActivated { get; set; }

    /// <summary>
    /// Gives the current width of the item.
    /// </summary>
    float Width { get; }

    /// <summary>
    /// Gives the current price of the item.
    /// </summary>
    string Price { get; set; }

    /// <summary>
    /// Gives the current price amount of the item.
    /// </summary>
    float PriceAmount { get; set; }

    /// <summary>
    /// Gives the current price unit of the item.
    /// </summary>
    string PriceUnit { get; set; }

    /// <summary>
    /// Gives the ID of the item.
    /// </summary>
    string ID { get; }

    /// <summary>
    /// Gives the name of the item.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// Gives the display name of the item.
    /// </summary>
    string DisplayName { get; set; }

    /// <summary>
    /// Gives the description.
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// Gives the unlock type of this item.
    /// </summary>
    ItemUnlockType UnlockType { get; set; }

    /// <summary>
    /// Gives the item transform. Basically the root of the item.
    /// </summary>
    Transform Trans { get; }

    /// <summary>
    /// Starts the idle state.
    /// </summary>
    void StartIdleAnimation();

    /// <summary>
    /// Stops the idle state.
    /// </summary>
    void StopIdleAnimation();

    /// <summary>
    /// Plays the audio.
    /// </summary>
    void PlayAudio();
  }

  public enum ItemUnlockType {
    Money = 0x02,
    VirtualMoney = 0x04,
    Lottery = 0x08,
    Other = 0x10,
    Facebook = 0x20,
    Twitter = 0x40,
    RandomItem = 0x80,
  }
}
