/*
 * A rotatable object that stays temporary on the map. Initialize always forces shouldDisappear to
 * true and validation off. AddToMap resets the state to fresh and goes through AddToMapTemporary.
 * Both MoveTo overloads move it as a temporary object, and isTemporaryObject reports true.
 */
using Hospital;
using UnityEngine;
using IsoEngine;

namespace Hospital
{
    public class RotatableWithoutAddToMap : RotatableObject
    {
        public override void Initialize(Rotations info, Vector2i position, Rotation rotation = Rotation.North, State _state = State.fresh, bool shouldDisappear = true, bool addWithoutValidation = false)
        {
            base.Initialize(info, position, rotation, _state, true, false);
        }

        protected override void AddToMap(bool addWithoutValidation = false)
        {
            state = State.fresh;
            AddToMapTemporary();
        }

        public override void MoveTo(int x, int y)
        {
            MoveToTemporaryObject(x, y);
        }

        public override void MoveTo(int x, int y, Rotation beforeRotation)
        {
            MoveToTemporaryObject(x, y);
        }

        public override bool isTemporaryObject()
        {
            return true;
        }
    }
}
