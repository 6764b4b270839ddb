using System;
using System.Collections;
using UnityEngine;

namespace JigsawPuzzle
{
    // One piece of the jigsaw. Origin: its cell of the picture (picture pixels), from its ID and the board's
    // grid; Position: where its corner lies now (picture pixels from the puzzle's corner); its parts of the atlases.
    public class Piece
    {
        public Board Board { get; set; }
        public int ID { get; set; }
        public int Depth { get; set; }
        public Group Group { get; set; }
        public Vector2 Position { get; set; }
        public bool InPlace { get; private set; }
        public bool Flashing { get; set; }
        public float FlashTime { get; set; }
        public Rect AtlasNormalRect { get; private set; }
        public Rect AtlasFlashRect { get; private set; }

        int column { get { return ID % Board.NumColumns; } }

        int row { get { return ID / Board.NumColumns; } }

        public Rect Origin
        {
            get {
                return new Rect(column * Board.PieceWidth, row * Board.PieceHeight,
                    column == Board.NumColumns - 1 ? Board.LastColPieceWidth : Board.PieceWidth,
                    row == Board.NumRows - 1 ? Board.LastRowPieceHeight : Board.PieceHeight);
            }
        }

        // where it is drawn on the screen
        public Rect CurrentRect
        {
            get {
                Vector2 scale = Board.ScaleFactorNormalized;
                Rect origin = Origin;
                return new Rect(Board.X + Position.x * scale.x, Board.Y + Position.y * scale.y, origin.width * scale.x, origin.height * scale.y);
            }
        }

        // the pieces lie whole at first, until the board scatters them
        public void FromObject(Hashtable data)
        {
            AtlasNormalRect = toRect(data["atn"] as Hashtable);
            AtlasFlashRect = toRect(data["atf"] as Hashtable);
            Position = Origin.position;
        }

        public Hashtable ToObject()
        {
            Hashtable data = new Hashtable();
            data.Add("id", ID);
            return data;
        }

        // a scattered piece stays on the board
        public void NormalizePosition()
        {
            Group.Clamp();
        }

        public bool MayBeSet()
        {
            return isNear(Position - Origin.position);
        }

        public void Set()
        {
            Position = Origin.position;
            InPlace = true;
        }

        // a neighbour from another group lies next to this piece as in the picture: that group takes this one's
        public bool MayBeMerge(ref Group applicant)
        {
            int[] neighbours = {
                column > 0 ? ID - 1 : -1, column < Board.NumColumns - 1 ? ID + 1 : -1,
                row > 0 ? ID - Board.NumColumns : -1, row < Board.NumRows - 1 ? ID + Board.NumColumns : -1 };
            foreach (int id in neighbours) {
                Piece other = id < 0 ? null : Board.GetPiece(id);
                if (other != null && other.Group != Group && isNear(other.Position - Position - (other.Origin.position - Origin.position))) {
                    applicant = other.Group;
                    return true;
                }
            }
            return false;
        }

        // off by less than ConnectError of a piece's size
        bool isNear(Vector2 offset)
        {
            return Mathf.Abs(offset.x) <= Board.ConnectError * Board.PieceWidth && Mathf.Abs(offset.y) <= Board.ConnectError * Board.PieceHeight;
        }

        static Rect toRect(Hashtable data)
        {
            return new Rect(Convert.ToSingle(data["x"]), Convert.ToSingle(data["y"]), Convert.ToSingle(data["w"]), Convert.ToSingle(data["h"]));
        }
    }
}
