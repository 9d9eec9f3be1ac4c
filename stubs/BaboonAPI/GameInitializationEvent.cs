// Stand-in for BaboonAPI's game-initialization hook: plug-ins register a callback, and the host
// runs the callbacks once the game has finished starting.
using System;
using System.Collections.Generic;
using BepInEx;

namespace BaboonAPI.Hooks.Initializer
{
    public static class GameInitializationEvent
    {
        private static readonly List<Action> Callbacks = new();

        public static void Register(PluginInfo info, Action callback) => Callbacks.Add(callback);

        /// <summary>
        /// Called by the host when the game has finished starting.
        /// </summary>
        public static void GameStarted()
        {
            foreach (var callback in Callbacks)
            {
                callback();
            }
        }
    }
}
