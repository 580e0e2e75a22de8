/*
 * Holds the fields that JsonUtility fills by matching names in server JSON replies.
 */
using System;
using UnityEngine;

[Serializable]
public class ResponseModel {
	public String _id;
	public String alias;
	public ContestModel current_contest;
	public String error;
}
