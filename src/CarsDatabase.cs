using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the street cars are drawn with: per car type its body sprites (front, rear), window
/// sprites and positions, wheel positions, wheel kind and speed; per wheel kind the sprites of its
/// turning states.
/// </summary>
public class CarsDatabase : ScriptableObject
{
    public enum WheelType
    {
        small,
        big
    }

    [Serializable]
    public class Car
    {
        public CarsManager.CarType carType;
        public WheelType wheelType;
        public float speed = 1f;

        /// <summary>
        /// Body seen from the front (0) and from the rear (1).
        /// </summary>
        public Sprite[] carSprites;

        /// <summary>
        /// Windows seen from the front (0) and from the rear (1).
        /// </summary>
        public Sprite[] additionalSprites;

        public Vector3[] wheelsPositionsWhenCarFront;
        public Vector3[] wheelsPositionsWhenCarRear;
        public Vector3 windowPositionWhenFront;
        public Vector3 windowPositionWhenRear;
    }

    [Serializable]
    public class Wheel
    {
        public WheelType wheelType;
        public Sprite[] wheelStates;
    }

    public List<Car> cars = new List<Car>();
    public List<Wheel> wheels = new List<Wheel>();

    /// <summary>
    /// The car of that type; null when the database has none.
    /// </summary>
    public Car GetCarOfType(CarsManager.CarType carType)
    {
        return cars.Find(car => car != null && car.carType == carType);
    }

    public Wheel GetWheelOfType(WheelType wheelType)
    {
        return wheels.Find(wheel => wheel != null && wheel.wheelType == wheelType);
    }
}
