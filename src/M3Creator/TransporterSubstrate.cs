/*
 * Transporter substrate that shows two attribute values as labels and points an arrow image toward
 * the next tile of its chain. Attribute 0 groups tiles into a chain, attribute 1 orders them,
 * attribute 2 toggles the arrow image, and attribute 3 is a direction code. Any change other than
 * to attribute 2 scans the whole field, collects transporters with the same attribute 0, sorts
 * them by attribute 1 and re-aims each arrow at its successor. Direction code 0 derives the
 * direction from world positions, while 1 to 4 force right, left, top and bottom.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Match3Engine;

namespace M3Creator
{
    public class TransporterSubstrate : BaseSubstrate
    {
        public Text streamNumT;
        public Text streamLenT;       

        public override void Initialize()
        {
            base.Initialize();

            // The labels sit under images 2 and 3, while image 1 is the arrow that
            // SetArrowRotation turns.
            streamNumT = artRoot.imgs[2].GetComponentInChildren<Text>();
            streamLenT = artRoot.imgs[3].GetComponentInChildren<Text>();
        }

        public override void OnAttributeValueChanged(int attIndex, string value)
        {
            base.OnAttributeValueChanged(attIndex, value);

            if (attIndex == 2)
            {
                // bool.Parse throws on text other than true or false, ignoring case.
                artRoot.imgs[1].gameObject.SetActive(bool.Parse(value));
            }
            else
            {
                List<TransporterSubstrate> trans = GetAllTransporters();                
                // The list includes this tile itself, because GetAllTransporters visits every
                // cell.
                List<TransporterSubstrate> trIn = trans.FindAll(x=>x.attributes[0].attValue == this.attributes[0].attValue);

                if (trIn != null && trIn.Count > 0&&trIn.Count>0)
                {
                    // Every matching tile's position goes through int.Parse, so one non-numeric
                    // position throws here. For example, positions 3, 1, 2 sort to 1, 2, 3, then
                    // tile 1 points at tile 2 and tile 2 at tile 3.
                    trIn.Sort((a, b) => int.Parse(a.attributes[1].attValue).CompareTo(int.Parse(b.attributes[1].attValue)));
                    for (int i = 0; i < trIn.Count - 1; i++)
                    {
                        // Only consecutive positions are linked, so with 2 followed by 4 the tile
                        // at 2 keeps its earlier rotation.
                        if ((int.Parse(trIn[i + 1].attributes[1].attValue) - int.Parse(trIn[i].attributes[1].attValue))==1)
                        {
                            trIn[i].SetArrow(trIn[i + 1]);
                        }
                    }

                    // With a fixed direction code the target tile is ignored, so passing itself
                    // applies that code even to the last tile of a chain.
                    if (int.Parse(attributes[3].attValue) > 0)
                    {
                        SetArrow(this);
                    }
                }


                streamNumT.text = attributes[0].attValue;
                streamLenT.text = attributes[1].attValue;
            }
        }

        public void SetArrow(TransporterSubstrate next)
        {
            int dir = int.Parse(attributes[3].attValue);
            if (dir == 0)
            {
                // With x = 1 and y = 0.2, only the right branch fires. If both offsets exceed 0.5,
                // the vertical rotation is applied second and wins.
                float x = next.transform.position.x - (transform.position.x);
                float y = next.transform.position.y - (transform.position.y);
                float minDif = 0.5f;

                if (x > minDif)
                {
                    SetArrowRotation(Side.Right);
                }
                else if (x < -minDif)
                {
                    SetArrowRotation(Side.Left);
                }
                if (y > minDif)
                {
                    SetArrowRotation(Side.Top);
                }
                else if (y < -minDif)
                {
                    SetArrowRotation(Side.Bottom);
                }
            } 
            else
            {
                switch (dir)
                {
                    case 1:
                        SetArrowRotation(Side.Right);
                        break;
                    case 2:
                        SetArrowRotation(Side.Left);
                        break;
                    case 3:
                        SetArrowRotation(Side.Top);
                        break;
                    case 4:
                        SetArrowRotation(Side.Bottom);
                        break;
                }
            }
        }

        List<TransporterSubstrate> GetAllTransporters()
        {
            List<TransporterSubstrate> transporters = new List<TransporterSubstrate>();
            Cell[,] field = M3CreatorController.Instance.GetField();
            Vector2Int fieldSize = M3CreatorController.Instance.GetFieldSize();
            for (int i = 0; i < fieldSize.x; i++)
            {
                for (int j = 0; j < fieldSize.y; j++)
                {
                    if (field[i, j].substrates.Count > 0)
                    {
                        // Takes at most one transporter per cell, the first one in that cell's
                        // substrate list.
                        BaseSubstrate tr = field[i, j].substrates.Find(x => x is TransporterSubstrate);
                        if (tr != null)
                        {
                            transporters.Add(tr as TransporterSubstrate);
                        }
                    }
                }
            }            
            return transporters;
        }

        void SetArrowRotation(Side side)
        {
            RectTransform btn = artRoot.imgs[1].rectTransform;
            // Top is the image's unrotated orientation, and the other sides rotate it about z.
            switch (side)
            {
                case Side.Right:
                    btn.localEulerAngles = new Vector3(0, 0, 270);
                    break;

                case Side.Left:
                    btn.localEulerAngles = new Vector3(0, 0, 90);
                    break;

                case Side.Bottom:
                    btn.localEulerAngles = new Vector3(0, 0, 180);
                    break;

                case Side.Top:
                    btn.localEulerAngles = Vector3.zero;
                    break;
            }
        }
    }
}
