/*
 * Declares two empty CitrusGameEvent subclasses that carry no data beyond their type.
 */
using UnityEngine;
using PelviRio;

public class PlusFiveVideoEvent : CitrusGameEvent { }
public class PlusFiveVideoSkipEvent : CitrusGameEvent { }
