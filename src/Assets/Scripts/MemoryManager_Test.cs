/*
 * Awake requests destruction of its own GameObject on load. While the object exists, Update writes
 * MemoryUtility's free-memory figure to label_Free, both raw and divided by 1024.
 */
using UnityEngine;
using DataBase;
using System;

/// <summary>
/// Memory manager_.
/// </summary>
public class MemoryManager_Test : MonoBehaviour
{
    //! 動的に使用一エリア空き
    public Label label_Free;

    //! 使用中メモリ
    public Label label_Used;

    //! すべてのメモリ
    public Label label_Total;

    public void Awake()
    {
        Destroy(gameObject);
    }


    public void Start()
    {

    }

    public void Update()
    {
        if (label_Free != null)
        {
            int free = MemoryUtility.GetFreeMemory();
            label_Free.Text = "Free:" + ( free / (1024 ) ) + "MB " + free + "B";
        }
    }
}
