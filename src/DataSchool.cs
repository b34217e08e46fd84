/*
 * Holds a school's ID, its default character and its text. Instances are built through Create and
 * refreshed with SetData.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DataSchool
{

	[SerializeField] private Schools _schoolID;
	[SerializeField] private Chars _defaultCharID;
	[SerializeField] private string _text;

	public DataSchool()
	{
	}

	//////////////////////////////////////////////////////////////////////////////// CONTENT

	public static DataSchool Create(Schools schoolID, Chars defaultCharID, string text)
	{
		var dSchool = new DataSchool();
		dSchool._schoolID = schoolID;
		dSchool._defaultCharID = defaultCharID;
		dSchool._text = text;
		return dSchool;
	}

	/// <summary>
	/// Replaces the default character and text but keeps the school ID, so an existing entry can be
	/// updated in place.
	/// </summary>
	public void SetData(Chars defaultCharID, string text)
	{
		this._defaultCharID = defaultCharID;
		this._text = text;
	}

	//////////////////////////////////////////////////////////////////////////////// GETTERS

	public Schools SchoolID
	{
		get { return _schoolID; }
	}

	public Chars DefaultCharID
	{
		get { return _defaultCharID; }
	}

	public string Text
	{
		get { return _text; }
	}
}
