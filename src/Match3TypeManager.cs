using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

/// <summary>
/// Picks the match-3 manager of the type being played (the plain levels unless an event or the
/// tutorial chose another).
/// </summary>
[CreateAssetMenu(fileName = "Match3TypeManager", menuName = "Scriptable Objects/Match3 Type Manager")]
public class Match3TypeManager : ScriptableObject, ITypeManager
{
    [SerializeField]
    private List<Match3Manager> _managers = new List<Match3Manager>();

    private Match3Type _current;

    public IMatch3Manager GetCurrentMatch3Type()
    {
        return GetMatch3TypeByType(_current);
    }

    public void SetCurrentMatch3Type(Match3Type match3Type)
    {
        _current = match3Type;
    }

    public IMatch3Manager GetMatch3TypeByType(Match3Type match3Type)
    {
        return _managers.Find(x => x.Type == match3Type);
    }

    public Match3Type GetMatch3Type()
    {
        return _current;
    }
}
