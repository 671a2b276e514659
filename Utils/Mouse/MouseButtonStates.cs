using System.Drawing;

namespace Utils.Mouse.MouseButtonStates
{
    /// <summary>
    /// The primary (left) mouse button and the secondary click
    /// </summary>
    public class LeftPrimaryMouseButton
    {
        public virtual void Press()
        {
            WinAPI.Mouse.Instance.LeftDown();
        }

        public virtual void Release()
        {
            WinAPI.Mouse.Instance.LeftUp();
        }

        /// <summary>
        /// Presses and releases the secondary button at once; no held secondary state is kept.
        /// </summary>
        public virtual void SecondaryClick()
        {
            WinAPI.Mouse.Instance.RightDown();
            WinAPI.Mouse.Instance.RightUp();
        }

        public virtual void Move(Point p)
        {
            WinAPI.Mouse.Instance.Move(p);
        }
    }

    /// <summary>
    /// Keeps the state of the primary button, so that a press is not repeated while it is held
    /// </summary>
    public class MouseButtonStatesHelper
    {
        /// <summary>
        /// Starts released. The states replace themselves through the State setter.
        /// </summary>
        public MouseButtonStatesHelper(LeftPrimaryMouseButton button)
        {
            Button = button;
            State = new ReleasedState(this);
        }

        public LeftPrimaryMouseButton Button { get; private set; }

        public MouseButtonState State { get; set; }
    }

    public abstract class MouseButtonState
    {
        protected readonly MouseButtonStatesHelper Helper;

        protected MouseButtonState(MouseButtonStatesHelper helper)
        {
            Helper = helper;
        }

        public abstract void PressPrimary();

        public abstract void ReleasePrimary();

        /// <summary>
        /// Two primary clicks; the button is released afterwards
        /// </summary>
        public void InitiateDoubleClick()
        {
            // Lets go of a held button first. The clicks then bypass the state object, which is
            // left Released.
            ReleasePrimary();
            for (int i = 0; i < 2; i++)
            {
                Helper.Button.Press();
                Helper.Button.Release();
            }
        }

        /// <summary>
        /// A secondary click; a held primary button is let go first
        /// </summary>
        public void InitiateSecondaryClick()
        {
            // A held primary button would otherwise stay down during the secondary click.
            ReleasePrimary();
            Helper.Button.SecondaryClick();
        }

        public void MoveCursor(Point p)
        {
            Helper.Button.Move(p);
        }
    }

    public class ReleasedState : MouseButtonState
    {
        public ReleasedState(MouseButtonStatesHelper helper) : base(helper)
        {
        }

        /// <summary>
        /// The only path that presses the real button and moves the helper to PressedState.
        /// </summary>
        public override void PressPrimary()
        {
            Helper.Button.Press();
            Helper.State = new PressedState(Helper);
        }

        /// <summary>
        /// Nothing is held, so there is nothing to release.
        /// </summary>
        public override void ReleasePrimary()
        {
        }
    }

    public class PressedState : MouseButtonState
    {
        public PressedState(MouseButtonStatesHelper helper) : base(helper)
        {
        }

        /// <summary>
        /// Already held, so a repeated press is swallowed.
        /// </summary>
        public override void PressPrimary()
        {
        }

        public override void ReleasePrimary()
        {
            Helper.Button.Release();
            Helper.State = new ReleasedState(Helper);
        }
    }
}
