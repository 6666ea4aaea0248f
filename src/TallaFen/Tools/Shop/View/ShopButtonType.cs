/*
 * Shop button kinds, with purchase values in the 100s and lottery values in the 200s.
 */
namespace TallaFen.Tools.Shop.View {
  public enum ShopButtonType {
    Purchase_Confirm = 101,
    Purchase_Cancel = 102,

    Lottery_Confirm = 201,
    Lottery_Share = 202,
    Lottery_Cancel = 203,
  }
}
