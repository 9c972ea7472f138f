/*
 * Unity component whose Start calls write and read, both empty, and which can test for a CSV file
 * under persistent data.
 */
using UnityEngine;
 
// MonoBehaviourを継承したクラス
public class TextOut : MonoBehaviour 
{
    void Start()
    {
        write("Hello, world!");
        read();
    }

    public void write(string text, string fn = "log")
    {
    }

    public void read(string fn = "log")
    {
    }

    public bool FileExist(string fn)
    {
		return System.IO.File.Exists (Application.persistentDataPath + "/Documents/" + fn + ".csv");
    }
}
