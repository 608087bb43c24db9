/*
 * Keeps a registry of panel effect prototypes keyed by display strings, filled once in the static
 * constructor. PanelEffects returns a new dictionary built from the registry, so adding or
 * removing entries on it leaves the registry unchanged. GetPanelEffectByKey returns the result of
 * Clone on the stored prototype.
 */
using System.Collections.Generic;

namespace Template
{
   public static class EditorUtils
    {
        private static Dictionary<string, PanelEffect> panelEffects;

        public static Dictionary<string, PanelEffect> PanelEffects
        {
            get
            {
                return new Dictionary<string, PanelEffect>(panelEffects);
            }
            private set
            {
                panelEffects = value;
            }
        }

        static EditorUtils()
        {
            panelEffects = new Dictionary<string, PanelEffect>();
            panelEffects.Add("None", new NonePanelEffect(() => { }));
            panelEffects.Add("MoveFromUp(0.5f, () => { })", new MoveFromUp(0.5f, () => { }));
            panelEffects.Add("MoveToUp(0.5f, () => { })", new MoveToUp(0.5f, () => { }));
            panelEffects.Add("FadeFromAlpha(0.5f, () => { })", new FadeFromAlpha(0.5f, () => { }));
            panelEffects.Add("FadeToAlpha(0.5f, () => { })", new FadeToAlpha(0.5f, () => { }));
        }

        public static PanelEffect GetPanelEffectByKey(string key)
        {
            // An unknown key throws KeyNotFoundException from the dictionary indexer.
            return panelEffects[key].Clone();
        }
    }
}
