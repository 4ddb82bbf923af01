/*
 * Defines an empty CitrusGameEvent subclass with no data, so the type alone is the signal.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using PelviRio;

public class HelpViewCloseEvent : CitrusGameEvent
{
}
