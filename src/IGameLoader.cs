/*
 * Load takes a callback; GetProgressValue reports loading progress as a float.
 */
using System;

public interface IGameLoader
{
    void Load(Action callback);
    float GetProgressValue();
}
