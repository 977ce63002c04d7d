/*
 * Declares one handler whose signature fits EventHandler, so it can subscribe to events.
 */
using System;

public interface IAbility
{
    void OnKeyPressed(object sender, EventArgs e);
}
