/*
 * Keeps keyboard and gamepad snapshots for four players, plus a ten-frame history of earlier
 * snapshots, and answers press queries against them. Update, or cpuFlush (which blanks gamepad
 * input), shifts each player's history back one slot, stores the previous current state in slot 0,
 * then polls fresh state. Press queries find edges by comparing the current state with slot 0, and
 * IsKindaNewButtonPress scans the whole history. RemoveAllInputs clears everything and sets a
 * frozen flag that only Update clears. Queries given a null player try players One to Four in
 * order and report the player through the out parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

public class InputState
{
    /// <summary>
    /// Sizes every per-player array and the polling loops; a PlayerIndex cast to int indexes these
    /// arrays directly, so it must stay below this count.
    /// </summary>
    public const int MaxInputs = 4;
    /// <summary>
    /// Number of past polls kept per player: slot 0 is the poll just before the current one, and
    /// slot InputQueueSize-1 is the oldest.
    /// </summary>
    public const int InputQueueSize = 10;

    public readonly KeyboardState[] m_currentKeyboardStates;
    public GamePadState[] m_currentGamePadStates;

    /// <summary>
    /// Indexed as [history slot, player], the same layout as m_lastGamePadStates.
    /// </summary>
    public readonly KeyboardState[,] m_lastKeyboardStates;
    public readonly GamePadState[,] m_lastGamePadStates;

    /// <summary>
    /// Latches true the first time a poll finds an acceptable pad for that player, and nothing in
    /// this class sets it back to false.
    /// </summary>
    public readonly bool[] m_gamePadWasAcceptable;
    public readonly bool[] m_gamePadIsAcceptable;
    /// <summary>
    /// Refreshed on every poll; IsAcceptablePad reads it for the pad type.
    /// </summary>
    private GamePadCapabilities[] m_capabilities = new GamePadCapabilities[MaxInputs];

    /// <summary>
    /// Receives the unwanted player from the overloads that have no out parameter.
    /// </summary>
    private PlayerIndex m_dummyOut;

    private bool m_isFrozen;

    /// <summary>
    /// A connected pad whose reported type is not in this list is not treated as acceptable.
    /// </summary>
    private List<GamePadType> m_acceptableControllers = new List<GamePadType>();

    private PlayerIndex outBidon;

    public InputState()
    {
        m_currentKeyboardStates = new KeyboardState[MaxInputs];
        m_currentGamePadStates = new GamePadState[MaxInputs];

        m_lastKeyboardStates = new KeyboardState[InputQueueSize, MaxInputs];
        m_lastGamePadStates = new GamePadState[InputQueueSize, MaxInputs];

        m_gamePadWasAcceptable = new bool[MaxInputs];
        m_gamePadIsAcceptable = new bool[MaxInputs];

        m_acceptableControllers.Add(GamePadType.GamePad);
        m_acceptableControllers.Add(GamePadType.ArcadeStick);
        m_acceptableControllers.Add(GamePadType.BigButtonPad);
        m_acceptableControllers.Add(GamePadType.FlightStick);
        m_acceptableControllers.Add(GamePadType.Unknown);
    }
    /// <summary>
    /// Every state is reset to its default, with nothing held and the pad disconnected. After the
    /// next Update, slot 0 holds this cleared state, so any key or button still held then reads as
    /// a new press.
    /// </summary>
    public void RemoveAllInputs()
    {
        m_isFrozen = true;
        for (int i = 0; i < m_currentGamePadStates.Length; i++)
           m_currentGamePadStates[i] =  new GamePadState();
        for (int i = 0; i < m_currentKeyboardStates.Length; i++)
            m_currentKeyboardStates[i] = new KeyboardState();
        
        // On reinitialise l'historique des inputs dans les deux sens.
        for (int j = 0; j <= m_lastGamePadStates.GetUpperBound(0); j++)
            for (int k = 0; k <= m_lastGamePadStates.GetUpperBound(1); k++)
                m_lastGamePadStates[j, k] = new GamePadState();

        for (int j = 0; j <= m_lastKeyboardStates.GetUpperBound(0); j++)
            for (int k = 0; k <= m_lastKeyboardStates.GetUpperBound(1); k++)
                m_lastKeyboardStates[j, k] = new KeyboardState();
    }

    /// <summary>
    /// Runs once per poll. The order of steps matters: the old current state must be pushed into
    /// history before it is overwritten by the fresh poll, or slot 0 would equal the current state
    /// and no press edge could ever be seen.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < MaxInputs; i++)
        {
            // Record old states, check for new states
            for (int j = InputQueueSize-2; j >= 0; j--)
            {
                // The loop counts down from slot 8 to 0, so slot 8 moves to 9 before slot 7
                // overwrites 8, and so on. The oldest entry is dropped. Counting up instead would
                // copy slot 0 into every slot.
                m_lastKeyboardStates[j + 1, i] = m_lastKeyboardStates[j, i];
                m_lastGamePadStates[j + 1, i] = m_lastGamePadStates[j, i];
            }

            // The state that was current until now becomes the newest history entry.
            m_lastKeyboardStates[0, i] = m_currentKeyboardStates[i];
            m_lastGamePadStates[0, i] = m_currentGamePadStates[i];

            m_currentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
            m_currentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            // Capabilities must be fetched before IsAcceptablePad, which reads them for the pad
            // type.
            m_capabilities[i] = GamePad.GetCapabilities((PlayerIndex)i);
            m_gamePadIsAcceptable[i] = IsAcceptablePad((PlayerIndex)i);
            if (m_gamePadIsAcceptable[i])
                m_gamePadWasAcceptable[i] = true;
        }
        // Only this method clears the flag set by RemoveAllInputs; cpuFlush leaves it as it is.
        m_isFrozen = false;
    }

    /// <summary>
    /// Does the same history shift and keyboard poll as Update, but stores a default gamepad state
    /// as current, so button queries see nothing pressed and the frozen flag is not cleared.
    /// </summary>
    public void cpuFlush()
    {
        for (int i = 0; i < MaxInputs; i++)
        {
            // Record old states, check for new states
            for (int j = InputQueueSize - 2; j >= 0; j--)
            {
                m_lastKeyboardStates[j + 1, i] = m_lastKeyboardStates[j, i];
                m_lastGamePadStates[j + 1, i] = m_lastGamePadStates[j, i];
            }

            m_lastKeyboardStates[0, i] = m_currentKeyboardStates[i];
            m_lastGamePadStates[0, i] = m_currentGamePadStates[i];

            m_currentKeyboardStates[i] = Keyboard.GetState((PlayerIndex)i);
            // Hacked to not use controler inputs.
            m_currentGamePadStates[i] = new GamePadState();
            // The current pad state was just set to its default, which is disconnected, so
            // IsAcceptablePad returns false for every player here.
            m_capabilities[i] = GamePad.GetCapabilities((PlayerIndex)i);
            m_gamePadIsAcceptable[i] = IsAcceptablePad((PlayerIndex)i);
            if (m_gamePadIsAcceptable[i])
                m_gamePadWasAcceptable[i] = true;
        }
    }
    /// <summary>
    /// Same check as the three-argument overload, with the matching player discarded.
    /// </summary>
    public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer)
    {
        return IsNewKeyPress(key, controllingPlayer, out m_dummyOut);
    }

    /// <summary>
    /// A new press means the key is down in the current poll and up in the previous one (slot 0),
    /// so a key held across polls reports true only once.
    /// </summary>
    public bool IsNewKeyPress(Keys key, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        if (controllingPlayer.HasValue)
        {
            playerIndex = controllingPlayer.Value;

            int i = (int)playerIndex;

            return m_currentKeyboardStates[i].IsKeyDown(key) && m_lastKeyboardStates[0, i].IsKeyUp(key);
        }
        else
        {
            // The || chain stops at the first match, leaving playerIndex set to that player; if
            // Two presses, One fails, Two succeeds and Three and Four are not checked. If none
            // match, playerIndex ends as Four.
            return IsNewKeyPress(key, PlayerIndex.One, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Two, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Three, out playerIndex) ||
                   IsNewKeyPress(key, PlayerIndex.Four, out playerIndex);
        }
    }

    public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer)
    {
        return IsNewButtonPress(button, controllingPlayer, out m_dummyOut);
    }

    public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        if (controllingPlayer.HasValue)
        {
            // The same edge test as IsNewKeyPress, applied to the pad state.
            playerIndex = (PlayerIndex)controllingPlayer;

            int i = (int)playerIndex;

            return m_currentGamePadStates[i].IsButtonDown(button) && m_lastGamePadStates[0, i].IsButtonUp(button);
        }
        else
        {
            return IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Four, out playerIndex);
        }
    }

    public bool IsKindaNewButtonPress(Buttons button, PlayerIndex? controllingPlayer)
    {
        return IsKindaNewButtonPress(button, controllingPlayer, out m_dummyOut);
    }

    /// <summary>
    /// Reports a press that began at any point in the recorded history, not only in this poll. It
    /// first checks the current state against slot 0, then each slot j against slot j+1. For
    /// example, if the button is down in slot 3 and up in slot 4, this returns true even when the
    /// button has been released since.
    /// </summary>
    public bool IsKindaNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        if (controllingPlayer.HasValue)
        {
            playerIndex = (PlayerIndex)controllingPlayer;

            int i = (int)playerIndex;

            if (m_currentGamePadStates[i].IsButtonDown(button) && m_lastGamePadStates[0, i].IsButtonUp(button)) 
                return true;

            // Stopping at InputQueueSize-2 keeps j+1 within the last slot.
            for (int j = 0; j < InputQueueSize-1; j++)
                 if (m_lastGamePadStates[j, i].IsButtonDown(button) && m_lastGamePadStates[j+1, i].IsButtonUp(button))
                     return true;

            return false;
        }
        else
        {
            return IsKindaNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                   IsKindaNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                   IsKindaNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                   IsKindaNewButtonPress(button, PlayerIndex.Four, out playerIndex);
        }
    }

    public bool IsButtonPress(Buttons button, PlayerIndex? controllingPlayer)
    {
        return IsButtonPress(button, controllingPlayer, out m_dummyOut);
    }

    /// <summary>
    /// With a player given, this reports whether the button is held now, with no edge test. With a
    /// null player, it delegates to IsNewButtonPress for each player, so only a press that began
    /// this poll counts.
    /// </summary>
    public bool IsButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        if (controllingPlayer.HasValue)
        {
            playerIndex = (PlayerIndex)controllingPlayer;

            int i = (int)playerIndex;

            return m_currentGamePadStates[i].IsButtonDown(button);
        }
        else
        {
            return IsNewButtonPress(button, PlayerIndex.One, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Two, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Three, out playerIndex) ||
                   IsNewButtonPress(button, PlayerIndex.Four, out playerIndex);
        }
    }

    /// <summary>
    /// Returns the raw axis only while a thumbstick direction button is held for that player;
    /// otherwise 0.
    /// </summary>
    public float LeftThumbX(PlayerIndex pPlayerIndex)
    {
        if (LeftThumbActive(pPlayerIndex))
            return m_currentGamePadStates[(int)pPlayerIndex].ThumbSticks.Left.X;

        return 0.0f;
    }

    public float LeftThumbY(PlayerIndex pPlayerIndex)
    {
        if (LeftThumbActive(pPlayerIndex))
            return m_currentGamePadStates[(int)pPlayerIndex].ThumbSticks.Left.Y;

        return 0.0f;
    }

    /// <summary>
    /// Uses the per-player branch of IsButtonPress, so this is a held-state check on the four
    /// direction buttons.
    /// </summary>
    public bool LeftThumbActive(PlayerIndex pPlayerIndex)
    {
        return  IsButtonPress(Buttons.LeftThumbstickLeft, pPlayerIndex, out outBidon) || 
                IsButtonPress(Buttons.LeftThumbstickUp, pPlayerIndex, out outBidon) ||
                IsButtonPress(Buttons.LeftThumbstickRight, pPlayerIndex, out outBidon) || 
                IsButtonPress(Buttons.LeftThumbstickDown, pPlayerIndex, out outBidon);
    }

    /// <summary>
    /// Space, Enter, A or Start, each as a new press. playerIndex comes from the last check
    /// evaluated.
    /// </summary>
    public bool IsMenuSelect(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        return IsNewKeyPress(Keys.Space, controllingPlayer, out playerIndex) ||
               IsNewKeyPress(Keys.Enter, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.A, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
    }

    /// <summary>
    /// Escape, B or Back, each as a new press.
    /// </summary>
    public bool IsMenuCancel(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
            return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
                IsNewButtonPress(Buttons.B, controllingPlayer, out playerIndex) ||
                   IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex);
    }

    /// <summary>
    /// A thumbstick push counts as well as the key and the D-pad, but only on the poll where it
    /// first registers.
    /// </summary>
    public bool IsMenuUp(PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;

        return IsNewKeyPress(Keys.Up, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.DPadUp, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.LeftThumbstickUp, controllingPlayer, out playerIndex);
    }

    public bool IsMenuDown(PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;

        return IsNewKeyPress(Keys.Down, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.DPadDown, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.LeftThumbstickDown, controllingPlayer, out playerIndex);
    }

    /// <summary>
    /// The same checks as the overload with an out parameter, with the player discarded.
    /// </summary>
    public bool IsPauseGame(PlayerIndex? controllingPlayer)
    {
        PlayerIndex playerIndex;

        return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) || 
               IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
    }

    public bool IsPauseGame(PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
    {
        return IsNewKeyPress(Keys.Escape, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.Back, controllingPlayer, out playerIndex) ||
               IsNewButtonPress(Buttons.Start, controllingPlayer, out playerIndex);
    }

    /// <summary>
    /// Reads the state and capabilities from the last poll: the pad must be connected and its type
    /// must be in m_acceptableControllers.
    /// </summary>
    public bool IsAcceptablePad(PlayerIndex index)
    {
        return m_currentGamePadStates[(int)index].IsConnected && m_acceptableControllers.Contains(m_capabilities[(int)index].GamePadType);
    }

    /// <summary>
    /// True from a call to RemoveAllInputs until the next Update.
    /// </summary>
    public bool isFrozen
    {
        get
        {
           return m_isFrozen;
        }
    }
}
