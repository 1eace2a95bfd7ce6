using UnityEngine.InputSystem;

/// <summary>
/// Input actions of the game's input asset: Player for online play, Player1 to Player4 for the four local
/// players, each map on its own keys so that four players can share one keyboard.
/// </summary>
public class PlayerInput
{
    public readonly ActionMap Player = new ActionMap("w", "s", "a", "d", "space", "leftShift");
    public readonly ActionMap Player1 = new ActionMap("w", "s", "a", "d", "space", "leftShift");
    public readonly ActionMap Player2 = new ActionMap("t", "g", "f", "h", "r", "y");
    public readonly ActionMap Player3 = new ActionMap("i", "k", "j", "l", "u", "o");
    public readonly ActionMap Player4 = new ActionMap("upArrow", "downArrow", "leftArrow", "rightArrow", "rightCtrl", "rightShift");

    public class ActionMap
    {
        public readonly InputAction Move = new InputAction("Move");
        public readonly InputAction Jump;
        public readonly InputAction Fire;

        public ActionMap(string up, string down, string left, string right, string jump, string fire)
        {
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/" + up).With("Down", "<Keyboard>/" + down)
                .With("Left", "<Keyboard>/" + left).With("Right", "<Keyboard>/" + right);
            Jump = new InputAction("Jump", binding: "<Keyboard>/" + jump);
            Fire = new InputAction("Fire", binding: "<Keyboard>/" + fire);
        }
    }
}
