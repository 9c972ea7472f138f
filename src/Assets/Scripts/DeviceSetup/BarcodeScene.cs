/*
 * Declares an empty component with no fields, messages or behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BarcodeScene : MonoBehaviour {}
