using System;
using System.Numerics;
using System.Windows.Forms;

namespace IxvaBex.NWN2.Views.Input
{
    /// <summary>
    /// Turns mouse wheel movement and modifier keys into brush and scale steps.
    /// </summary>
    public static class LambWheel
    {
        /// <summary>
        /// One wheel notch is 120 units of delta, the standard Windows wheel step.
        /// </summary>
        public const int Notch = 120;
        public const int SizeUnits = 1;
        public const int PressureUnits = 1000;
        public const int HeightUnits = 100;
        public const float ScaleStep = 0.05f;
        public const int ScaleDecimals = 2;

        /// <summary>What a wheel notch changes.</summary>
        public enum Target { None, InnerSize, OuterSize, Value }

        /// <summary>What this much wheel turns into, with the click taken out of the carry.</summary>
        public static int TakeNotches(ref int iCarried, int iDelta)
        {
            if ((iCarried < 0) != (iDelta < 0))
                iCarried = 0; // reversing wins at once

            // Integer % and / truncate toward zero, so the carry keeps the sign of the turn.
            // Example: carry 0 and delta 200 return 1 and carry 80; a later delta of -40 resets
            // the carry and returns 0 with carry -40.
            int i = iCarried + iDelta;
            iCarried = i % Notch;
            return i / Notch;
        }

        public static Target TargetFor(Keys eModifiers)
        {
            // Only a single modifier selects a target; combinations such as Ctrl+Shift give None.
            // The mask strips the key code.
            switch (eModifiers & Keys.Modifiers)
            {
                case Keys.Control: return Target.Value;
                case Keys.Shift: return Target.OuterSize;
                case Keys.Alt: return Target.InnerSize;
                default: return Target.None;
            }
        }

        /// <summary>
        /// Units one notch moves the target by; the flatten brush steps its height,
        /// other brushes their pressure.
        /// </summary>
        public static int UnitsPerNotch(Target eTarget, NWN2TerrainEditorForm.BrushType eBrush)
        {
            switch (eTarget)
            {
                case Target.InnerSize:
                case Target.OuterSize: return SizeUnits;
                case Target.Value: return eBrush == NWN2TerrainEditorForm.BrushType.FlattenTerrain
                    ? HeightUnits : PressureUnits;
                default: return 0;
            }
        }

        /// <summary>
        /// Clamps to [iMinimum, iMaximum]; if iMinimum exceeds iMaximum the result is iMaximum.
        /// Example: 9 + 3 in 1..10 gives 10.
        /// </summary>
        public static int Stepped(int iValue, int iUnits, int iMinimum, int iMaximum)
        {
            return Math.Min(iMaximum, Math.Max(iMinimum, iValue + iUnits));
        }

        /// <summary>
        /// Each notch adds one scale step to every axis and rounds it to the nearest hundredth.
        /// Null when any axis would end up at or below zero.
        /// </summary>
        public static Vector3? Scaled(Vector3 cScale, int iNotches)
        {
            // Example: scale (1, 1, 1) and 3 notches give a step of 0.15, so each axis becomes
            // 1.15. Example: X of 0.05 and -1 notch round to 0, so the result is null.
            float fStep = iNotches * ScaleStep;
            Vector3 cScaled = new Vector3(
                (float)Math.Round(cScale.X + fStep, ScaleDecimals),
                (float)Math.Round(cScale.Y + fStep, ScaleDecimals),
                (float)Math.Round(cScale.Z + fStep, ScaleDecimals));

            if (cScaled.X <= 0f || cScaled.Y <= 0f || cScaled.Z <= 0f)
                return null;

            return cScaled;
        }
    }
}
