/*
 * Asset holding Japanese and English lists, which Quiz pairs by shared index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class Word : ScriptableObject
{
    public List<string> Japanese;
    public List<string> English;
}
