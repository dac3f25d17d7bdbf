using System;
using System.Collections.Generic;

/// <summary>
/// Keeps made objects for reuse; an empty pool makes allocCount more through the factory.
/// </summary>
public class ObjectPool<T>
{
    private Stack<T> pool = new Stack<T>();
    private int allocCount;
    private Func<T> factory;

    public ObjectPool(int firstCount, int allocCount, Func<T> factory)
    {
        this.allocCount = allocCount;
        this.factory = factory;
        allocate(firstCount);
    }

    public T Pop()
    {
        if (pool.Count == 0)
        {
            allocate(allocCount);
        }
        return pool.Pop();
    }

    public void Push(T target)
    {
        pool.Push(target);
    }

    private void allocate(int count)
    {
        for (int i = 0; i < count; i++)
        {
            pool.Push(factory());
        }
    }
}
