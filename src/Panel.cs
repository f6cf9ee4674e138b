/*
 * Draws a two-line on-screen readout of the metronome state and the game's tick rate, using static
 * state. Initialize builds a container on the Futile stage with both labels and sets initialized.
 * Update refreshes the text and positions from TickTicker's static fields. Remove detaches the
 * container and clears the flag so Initialize can build it again.
 */
using RWCustom;
using UnityEngine;

namespace TickTicker
{
    abstract class Panel
    {
        static Vector2 panelAnchor = new Vector2(20.01f, 40.01f);
        static Vector2 fpsOffset = new Vector2(0, -20);
        private static FContainer container;
        private static FLabel incrementLabel;

        private static FLabel fpsLabel;
        public static bool initialized = false;

        public static void Initialize()
        {
            container = new FContainer();
            Futile.stage.AddChild(container);
            container.SetPosition(Vector2.zero);

            incrementLabel = new FLabel(Custom.GetFont(), labelText())
            {
                isVisible = true,
                alpha = 0.4f,
                color = Color.white,
                alignment = FLabelAlignment.Left
            };
            
            fpsLabel = new FLabel(Custom.GetFont(), "Tickrate: " + TickTicker.fps.ToString())
            {
                isVisible = true,
                alpha = 0.4f,
                color = Color.white,
                alignment = FLabelAlignment.Left
            };
            
            container.AddChild(incrementLabel);
            container.AddChild(fpsLabel);

            initialized = true;

            // Positions are set only in Update, so it is called here to place the new labels right
            // away.
            Update();

            
        }

        public static void Update()
        {
            incrementLabel.text = labelText();
            incrementLabel.SetPosition(panelAnchor);
            fpsLabel.text = "Tickrate: " + TickTicker.fps.ToString();
            fpsLabel.SetPosition(panelAnchor + fpsOffset);
        }

        public static void Remove()
        {
            // This guard keeps a second call from touching the container after it has been set to
            // null.
            if (initialized)
            {
                container.RemoveFromContainer();
                container.RemoveAllChildren();
                container = null;
                initialized = false;
            }
        }

        private static string labelText()
        {
            if (!TickTicker.play)
            {
                return "Toggle metronome on with " + TickTickerRemix.toggleMetronomeKey.Value;
            }
            if (TickTicker.increment == 0)
            {
                return "Playing every tick";
            }
            // The click plays on every (increment + 1)th game update, so with increment 2 this
            // reads "Playing every: 3 ticks".
            return "Playing every: " + (TickTicker.increment + 1).ToString() + " ticks";
        }

    }
}
