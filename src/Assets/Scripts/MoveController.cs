/*
 * Reads move activations from a list of RoomDetector components and turns them into move names.
 * GetPlayerMove consumes one activation per call, while GetCurrentRoom only inspects the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts
{
    public class MoveController : MonoBehaviour
    {
        public string Move;
        public List<RoomDetector> Rooms = new List<RoomDetector>();

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        /// <summary>
        /// Scans in list order and clears the first set MoveActivated flag before mapping that
        /// room's RoomMove. A room whose RoomMove is not one of the four named values is cleared
        /// and skipped. Returns "Stop" when no flag is set or the list is empty.
        /// </summary>
        public string GetPlayerMove()
        {
            for (int i = 0; i < Rooms.Count; i++)
            {
                if (Rooms[i].MoveActivated)
                {
                    Rooms[i].MoveActivated = false;
                    switch (Rooms[i].RoomMove)
                    {
                        case RoomDetector.MoveTypes.Block:
                            return "Block";
                        case RoomDetector.MoveTypes.Punch:
                            return "Punch";
                        case RoomDetector.MoveTypes.Forward:
                            return "Forward";
                        case RoomDetector.MoveTypes.Back:
                            return "Back";
                    }
                }
            }
            return "Stop";
        }

        /// <summary>
        /// Returns the move of the first listed room with a named RoomMove, whether or not that
        /// room is activated or occupied. Returns "Unidentified" for an empty list.
        /// </summary>
        public string GetCurrentRoom()
        {
            for (int i = 0; i < Rooms.Count; i++)
            {
                            switch (Rooms[i].RoomMove)
                            {
                                case RoomDetector.MoveTypes.Block:
                                    return "Block";
                                case RoomDetector.MoveTypes.Punch:
                                    return "Punch";
                                case RoomDetector.MoveTypes.Forward:
                                    return "Forward";
                                case RoomDetector.MoveTypes.Back:
                                    return "Back";
                            }
                
            }
            return "Unidentified";
        }
    }
}
