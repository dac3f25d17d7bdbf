/*
 * Keeps a stack of inactive prefab copies parented under this object. Initialize must run first to
 * set the prefab and make firstCnt copies. PopObj moves a copy to the spawn point and activates
 * it, making allocCnt more when the stack is empty. PushObj deactivates a copy and stacks it
 * again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of a prefab under itself and grows by allocCnt when it runs dry.
/// </summary>
public class PositionObjectPool<T> : MonoBehaviour where T : Component
{
    private T prefab;
    private short allocCnt;
    private Stack<T> sleepObjs = new Stack<T>();

    public void Initialize(T prefab, short firstCnt, short allocCnt)
    {
        this.prefab = prefab;
        this.allocCnt = allocCnt;
        alloc(firstCnt);
    }

    public virtual T PopObj(Vector2 spawnPos)
    {
        if (this.sleepObjs.Count == 0)
        {
            // allocCnt must be above zero, or the Pop below runs on an empty stack and throws.
            alloc(this.allocCnt);
        }
        T obj = this.sleepObjs.Pop();
        obj.transform.position = spawnPos;
        obj.gameObject.SetActive(true);
        return obj;
    }

    public void PushObj(T obj)
    {
        obj.gameObject.SetActive(false);
        this.sleepObjs.Push(obj);
    }

    private void alloc(int count)
    {
        for (int i = 0; i < count; i++)
        {
            T obj = Instantiate(this.prefab, this.transform);
            obj.gameObject.SetActive(false);
            this.sleepObjs.Push(obj);
        }
    }
}
