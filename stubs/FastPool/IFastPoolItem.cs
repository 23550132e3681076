// Stand-in for IFastPoolItem (Fast Pool): told when its pooled object is taken from and given back to a pool.
public interface IFastPoolItem
{
    void OnFastInstantiate();

    void OnFastDestroy();
}
