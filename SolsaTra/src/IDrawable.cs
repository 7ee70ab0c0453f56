using System.Drawing;namespace SolsaTra.V1.Misc{public interface IDrawable{Rectangle BoundingRectangle{get;set;}int ZIndex{get;set;}void Draw(Graphics graphics);}}
