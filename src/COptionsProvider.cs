using System.Collections.Generic;
using NHostData;

/// <summary>
/// Options store that hands back a stored value or records the supplied default the first time a
/// key is asked for, so the first caller's default wins.
/// </summary>
public class COptionsProvider : IOptionsProvider
{
    private class BoolDictionary : Dictionary<string, bool> { }
    private class FloatDictionary : Dictionary<string, float> { }

    // playerless options do not use separated per-player sharing groups
    // e.g. MP_ALL. but they do require at least a few sharing groups,
    // which are lazily generated as needed, eg: abs, ... so the size
    // of m_game can vary at runtime.
    BoolDictionary m_game;

    /// <summary>
    /// Fixed-size per-slot tables; an index outside 0..3 throws IndexOutOfRangeException.
    /// </summary>
    BoolDictionary[] m_player;
    BoolDictionary[] m_controller;
    FloatDictionary[] m_controller_real;
    private const int MAX_PLAYERS = 4;
    private const int MAX_CONTROLLERS = 4;

    public COptionsProvider()
    {
        m_game = new BoolDictionary();
        m_player = make_array<BoolDictionary>(MAX_PLAYERS);
        m_controller = make_array<BoolDictionary>(MAX_CONTROLLERS);
        m_controller_real = make_array<FloatDictionary>(MAX_CONTROLLERS);
    }

    /// <summary>
    /// First read of a key stores cur_value; later calls return that stored value and ignore their
    /// cur_value, so defaults passed afterwards have no effect.
    /// </summary>
    private static T get_and_or_set_value<T>(Dictionary<string, T> d, string key, T cur_value)
    {
        T r;
        if (d.TryGetValue(key, out r))
            return r;
        d.Add(key, cur_value);
        return cur_value;
    }

    /// <summary>
    /// Fills every slot with a fresh instance so lookups never see a null dictionary.
    /// </summary>
    private static T[] make_array<T>(int cnt) where T : new()
    {
        T[] r = new T[cnt];
        for (int i = 0; i < cnt; ++i)
            r[i] = new T();
        return r;
    }

    // returns current value of option or default
    public float GetControllerReal(int controller_idx, string item, float current_value)
    { return get_and_or_set_value<float>(m_controller_real[controller_idx], item, current_value); }

    // IOptionsProvider implementation
    public bool GetControllerBool(int controller_idx, string item, bool current_value)
    { return get_and_or_set_value<bool>(m_controller[controller_idx], item, current_value); }

    /// <summary>
    /// player_idx must be below MAX_PLAYERS.
    /// </summary>
    public bool GetPlayerBool(int player_idx, string item, bool current_value)
    { return get_and_or_set_value<bool>(m_player[player_idx], item, current_value); }

    /// <summary>
    /// Game-wide options, shared by all players and created on first request.
    /// </summary>
    public bool GetGameBool(string item, bool current_value)
    { return get_and_or_set_value<bool>(m_game, item, current_value); }
}
