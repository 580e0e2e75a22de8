/*
 * Serializable record of one contest; every field, including counts, score and position, is a
 * string.
 */
using UnityEngine;
using System;

[Serializable]
public class ContestModel {
    public string _id;
    public string title;
    public string description;
    public string games_count;
    public string games_left;
    public string score;
    public string position;
}
