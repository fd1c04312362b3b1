// Stand-in for the PIC programmer program and its programmer hardware, which are not here. The
// launcher opens it with a mode (1 PIC programmer, 2 X-TRAINER board) and its language (1 es-MX,
// 2 en-US, 3 pt-PT). It lives in the global namespace, where the launcher looks for it.
public class FormPICkit2 : StandInForm
{
    public FormPICkit2(int mode, ref bool PICkitOpen, ref int idioma)
        : base("programador de PICs", "Modo: " + mode + ", idioma: " + idioma)
    {
    }
}
