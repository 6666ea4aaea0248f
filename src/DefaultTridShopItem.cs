/// <summary>
/// Shop item that always reports itself activated and ignores requests to change it.
/// </summary>
public class DefaultTridShopItem : TridShopItem
{
    protected override bool OnGetIsActivated()
    {
        return true;
    }

    protected override void OnSetIsActivated( bool pIsActivated )
    {
        
    }
}
