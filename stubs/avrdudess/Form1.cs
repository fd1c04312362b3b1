// Stand-in for the AVR programmer program and its programmer hardware, which are not here. The
// launcher opens it with its language (1 es-MX, 2 en-US, 3 pt-PT).
namespace avrdudess
{
    public class Form1 : StandInForm
    {
        public Form1(int idioma)
            : base("programador de AVRs", "Idioma: " + idioma)
        {
        }
    }
}
