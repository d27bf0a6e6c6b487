using System;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using Facebook.Unity;
using Match3;
using Match3.Utility;
using Mkey;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;
using UnityEngine.Assertions;
using Ixvetor.Managers;

/// <summary>
/// A dialog with no behaviour of its own beyond BaseDialog.
/// </summary>
public class AskForPushesDialog : BaseDialog
{

}
