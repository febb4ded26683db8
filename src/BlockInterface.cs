/*
 * Base for blocks whose look is drawn from pieces and depends on the blocks around them (see
 * TilableBlock, which reads the neighbours through slot[side]). Crushing and levels come from
 * BreakableBlock.
 */
public abstract class BlockInterface : BreakableBlock
{
}
