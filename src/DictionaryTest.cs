/*
 * The concrete non-generic subclasses of SerializableDictionary give Unity serializable types for
 * the two fields of DictionaryDrawerTest below.
 */
using UnityEngine;
using System;

// sample class using the serializable dictionary
[Serializable]
public class MyDictionary1 : SerializableDictionary<string, int> { }

[Serializable]
public class MyDictionary2 : SerializableDictionary<KeyCode, GameObject> { }

public class DictionaryDrawerTest : MonoBehaviour
{
	public MyDictionary1 dictionary1;
	public MyDictionary2 dictionary2;
}
