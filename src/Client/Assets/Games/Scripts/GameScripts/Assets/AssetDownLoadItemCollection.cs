/*
 * Typed collection of download items; the constructor passes its size to the base Collection.
 */
using UnityEngine;

public class AssetDownLoadItemCollection : Collection<AssetDownLoadItem>
{
    public AssetDownLoadItemCollection(int _size)
        : base(_size)
    {

    }
}
