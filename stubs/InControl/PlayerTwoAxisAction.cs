// Stand-in for InControl's PlayerTwoAxisAction: a 2D value made of four one-direction actions (negative/positive X and Y).
using UnityEngine;

namespace InControl
{
    public class PlayerTwoAxisAction
    {
        private readonly PlayerAction negativeX;
        private readonly PlayerAction positiveX;
        private readonly PlayerAction negativeY;
        private readonly PlayerAction positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        /// <summary>Positive minus negative X action, -1..1.</summary>
        public float X { get { return positiveX.Value - negativeX.Value; } }

        /// <summary>Positive minus negative Y action, -1..1.</summary>
        public float Y { get { return positiveY.Value - negativeY.Value; } }

        /// <summary>(X, Y), shortened to length 1 when longer (two keys held diagonally).</summary>
        public Vector2 Value
        {
            get
            {
                float x = X;
                float y = Y;
                float length = Mathf.Sqrt(x * x + y * y);
                if (length > 1f)
                {
                    x /= length;
                    y /= length;
                }
                return new Vector2(x, y);
            }
        }

        public Vector2 Vector { get { return Value; } }
    }
}
