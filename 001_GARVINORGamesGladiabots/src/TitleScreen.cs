/*
 * Title screen that adds nothing to GladiabotsUIScreen's behaviour.
 */
namespace GARVINOR.Games.Gladiabots
{
    public class TitleScreen : GladiabotsUIScreen
    {

    }
}
