/*
 * A serializable list of IWeightObject items with random picks. The items' weights are copied into
 * _weights on the first pick and passed to RandFuncs.Sample, whose index selects the item from
 * Collection.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class WeightedCollection<T> where T : IWeightObject
{
    /// <summary>
    /// Not serialized, so it is rebuilt on the first pick after loading. While it is non-empty,
    /// later changes to Collection or to item weights are not picked up.
    /// </summary>
    [NonSerialized]
    private float[] _weights;
    
    [UnityEngine.SerializeField]
    private List<T> _collection = new List<T>();
    
    public List<T> Collection
    {
        get { return _collection; }
        protected set { _collection = value; }
    }

    private void Init()
    {
        _weights = new float[Collection.Count];
        for (int i = 0; i < Collection.Count; i++)
        {
            _weights[i] = Collection[i].Weight;
        }                
    }

    public T GetRandomWeightedItem()
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        var index = RandFuncs.Sample(_weights);
        return Collection[index];
    }

    public T GetRandomWeightedItem(out int randIndex)
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        randIndex = RandFuncs.Sample(_weights);
        return Collection[randIndex];
    }
    
    /// <summary>
    /// Picks uniformly and ignores the weights, though it still builds the weight cache.
    /// </summary>
    public T GetRandomItem()
    {
        if (_weights == null || _weights.Length == 0)
        {
            Init();
        }

        return Collection[RandFuncs.RndRange(Collection.Count)];
    }
}
