using System;
using System.Windows.Forms;
using Base;

namespace Configurator
{
    static class Program
    {
        /// <summary>
        /// Точка входа программы: семейство устройств - первый аргумент (имя TypeDeviceGM),
        /// без аргумента - GMV2Grand; GMV2_UpdateSoft открывает окно обновления прошивки
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            TypeDeviceGM typeDevice = TypeDeviceGM.GMV2Grand;
            if (args.Length > 0)
            {
                typeDevice = (TypeDeviceGM)Enum.Parse(typeof(TypeDeviceGM), args[0]);
            }
            if (typeDevice == TypeDeviceGM.GMV2_UpdateSoft)
            {
                Application.Run(new FormUpdateSoft());
                return;
            }
            Application.Run(new FormMain(typeDevice));
        }
    }
}
