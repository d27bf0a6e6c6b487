/*
 * Dialog type with no members of its own; all of its behaviour comes from BaseDialog.
 */
using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class AskForPushesDialog : BaseDialog
{

}
