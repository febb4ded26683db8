/*
 * Two bombs swapped onto each other, with the slot where they meet. MixName names the combined
 * effect the way EffectResources.GetMix keys them.
 */
public class BombPair
{
    public Chip first;
    public Chip second;
    public Slot slot;

    public BombPair(Chip first, Chip second, Slot slot)
    {
        this.first = first;
        this.second = second;
        this.slot = slot;
    }

    public bool Has(string chipType)
    {
        return first.chipType == chipType || second.chipType == chipType;
    }

    public bool Both(string chipType)
    {
        return first.chipType == chipType && second.chipType == chipType;
    }

    public string MixName
    {
        get
        {
            bool line = Has("LineBomb") || Has("CrossBomb");
            if (Both("ColorBomb")) return "ColorColorMixEffect";
            if (Both("SimpleBomb")) return "SimpleSimpleMixEffect";
            if (Both("LineBomb")) return "LineLineMixEffect";
            if (Has("ColorBomb")) return Has("SimpleBomb") ? "SimpleColorMixEffect" : "CrossColorMixEffect";
            if (Has("SimpleBomb") && line) return "SimpleCrossMixEffect";
            return "CrossCrossMixEffect";
        }
    }
}
