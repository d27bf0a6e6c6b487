/*
 * Debug tool that, on keys K, L, J and H, serializes the local saves or one part of them. Each run
 * writes the data both as JSON and as MsgPack, then logs the JSON, the MsgPack byte count and the
 * Base64 of those bytes.
 */
using System;
using System.IO;
using GameDevWare.Serialization;
using GameDevWare.Serialization.Serializers;
using UnityEngine;

public class TestSave : MonoBehaviour 
{
	private SerializationContext _serializationContext;
	/// <summary>
	/// Reused for every MsgPack run; TestSerialization empties it with SetLength(0) first so that
	/// old bytes don't end up in the next result.
	/// </summary>
	private MemoryStream _cachedMemoryStream = new MemoryStream();
	System.Text.StringBuilder _sb = new System.Text.StringBuilder();

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.K))
		{
			Test1();
		}
		if (Input.GetKeyDown(KeyCode.L))
		{
			Test2();
		}
		if (Input.GetKeyDown(KeyCode.J))
		{
			Test3();
		}
		if (Input.GetKeyDown(KeyCode.H))
		{
			Test4();
		}
	}

	public void Test1()
	{
		var data = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
		TestSerialization(data);
	}

	public void Test2()
	{
		var data = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
		var testData = new SavesData();
		testData.LB = data.LB;
		// Only LB is copied over, so the rest of the new SavesData stays at its defaults.
		TestSerialization(testData);
	}

	public void Test3()
	{
		var data = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
		// Requires QB to hold at least one sub-block; Test4 also needs a quest in that sub-block.
		var testData = data.QB.SubBlocks[0];
		TestSerialization(testData);
	}


	public void Test4()
	{
		var data = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
		var testData = data.QB.SubBlocks[0].Quests[0];
		TestSerialization(testData);
	}

	public void TestSerialization<T>(T data)
	{
		var json = SerializationUtils.Serialize<T>(data, _sb);
		Debug.Log(json);
		if (_serializationContext == null)
		{
			CreateSerializationContext();
		}
		_cachedMemoryStream.SetLength(0);
		MsgPack.Serialize(data, _cachedMemoryStream, _serializationContext);
		// ToArray returns just the written length, not the stream's whole internal buffer.
		byte[] savesBuffer = _cachedMemoryStream.ToArray();

		Debug.Log(savesBuffer.Length + " " + Convert.ToBase64String(savesBuffer));
	}

	private void CreateSerializationContext()
	{
		// Created once, on first use: type names are left out and enums are written as numbers.
		_serializationContext = new SerializationContext
		{
			Options = SerializationOptions.SuppressTypeInformation,
			EnumSerializerFactory = (enumType) => new EnumNumberSerializer(enumType)
		};
	}

}
