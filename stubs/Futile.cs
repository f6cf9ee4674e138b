// Stand-in for the Futile sprite library: containers hold their children and labels keep what is set on them;
// nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public static class Futile
{
    /// <summary>
    /// This stage is a plain container that exists from the start; in Futile it is an FStage
    /// created when Futile initializes.
    /// </summary>
    public static FContainer stage = new FContainer();
}

public class FNode
{
    public FContainer container;
    public Vector2 position;

    public void SetPosition(Vector2 position) => this.position = position;

    public void RemoveFromContainer() => container?.RemoveChild(this);
}

public class FContainer : FNode
{
    public List<FNode> children = new List<FNode>();

    public void AddChild(FNode node)
    {
        node.RemoveFromContainer();
        children.Add(node);
        node.container = this;
    }

    public void RemoveChild(FNode node)
    {
        children.Remove(node);
        node.container = null;
    }

    public void RemoveAllChildren()
    {
        foreach (FNode node in children.ToArray())
        {
            RemoveChild(node);
        }
    }
}

public enum FLabelAlignment { Left }

public class FLabel : FNode
{
    public string font, text;
    public bool isVisible;
    public float alpha;
    public Color color;
    public FLabelAlignment alignment;

    public FLabel(string font, string text)
    {
        this.font = font;
        this.text = text;
    }
}
