using System;
using System.Windows.Forms;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.CALLAREL_Operations.Exceptions;

namespace Talrilia.TalbeVo.Support {
    /// <summary>
    /// Класс ToolStripItemLink служит только для выполения статического метода, связывающего объекты
    /// ToolStripButton и ToolStripMenuItem. При этом не проверяется, есть ли уже связь между этими объектами
    /// иди тем или другим.
    /// </summary>
    public class ToolStripItemLink {
        /// <summary>
        /// Устанавливает связь между объектами ToolStripButton и ToolStripMenuItem
        /// (Например: toolStripButton2 и ToolStripMenuItem2)
        /// Связь заключается в том, что оба объекта получают одинаковые значения и обработчики:
        /// 1) Свойство Image  (toolStripButton2.Image = ToolStripMenuItem2.Image)
        /// 2) Событие Click
        /// 3) Событие Paint
        /// 4) Событие EnabledChanged
        /// 5) Свойство Tag    (каждый объект хранит ссылку на другой)
        ///
        /// INPUT
        ///   EventHandler eventHandlerClick                              (Ссылка на функцию обработки, вызываемую при щелчке мыши) 
        ///                                                               Если заранее присвоить Click независимо и передать ссылку ноль, то будет вызываться
        ///                                                               только независимая процедура. Если обе указать, появится множественное число
        ///                                                               вызовов процедур при щелчке.
        ///                                                               Для рисования ToolStripButton (ToolStripMenuItem) рекомендуется
        ///                                                               использовать параметр PaintEventHandler eventHandlerPaint)
        ///   PaintEventHandler eventHandlerPaint                         (Этот обработчик позволяет закрасить кнопку перед отображением ее в заголовке, т.е.
        ///                                                               можно рисовать, т.е. изменять внешний вид этой кнопки)
        ///                                                               Полезно для рисования кнопок атрибутов в программе редактирования карт. 
        ///   EventHandler eventHandlerEnabledChanged                     (Ссылка на функцию обработки, вызываемую когда изменяется значение Enabled) 
        /// 
        /// </summary>                                            
        public static void  CreateLink(ref ToolStripButton toolStripButton, 
                    ref ToolStripMenuItem toolStripMenuItem,
                    BitmapImage image, EventHandler eventHandlerClick,
                    PaintEventHandler eventHandlerPaint,
                    EventHandler eventHandlerEnabledChanged) {

            // Both items are checked before anything is assigned, so a null argument leaves the
            // other item unchanged.
            if(toolStripButton == null) {
                throw new SolnovanInvalidParameterException("toolBarButton", null, Environment.StackTrace);
            }
            if(toolStripMenuItem == null) {
                throw new SolnovanInvalidParameterException("toolStripMenuItem", null, Environment.StackTrace);
            }

            // GetBitmap is called once per item instead of once for both, so button and menu item
            // each get the result of their own call.
            toolStripButton.Image = BitmapSupport.GetBitmap(image);
            toolStripMenuItem.Image = BitmapSupport.GetBitmap(image);
            
            // A null handler is skipped, so a Click handler attached separately beforehand stays
            // the only one. Passing it here as well adds a second call per click.
            if(eventHandlerClick != null) {
                // Handlers are only added, never removed or checked, so linking the same pair
                // twice makes every click run the handler twice.
                toolStripButton.Click += eventHandlerClick;
                toolStripMenuItem.Click += eventHandlerClick;
            }

            // The same paint handler serves both items, so it should use the sender to tell the
            // button from the menu item.
            if(eventHandlerPaint != null) {
                toolStripButton.Paint += eventHandlerPaint;
                toolStripMenuItem.Paint += eventHandlerPaint;
            }

            if(eventHandlerEnabledChanged != null) {
                toolStripButton.EnabledChanged += eventHandlerEnabledChanged;
                toolStripMenuItem.EnabledChanged += eventHandlerEnabledChanged;
            }
            // ставим ярлыки воедино:
            toolStripButton.Tag = toolStripMenuItem;
            // Each item's Tag holds the other, so a handler shared by both can reach the partner
            // through the sender's Tag. Any Tag value set earlier is overwritten.
            toolStripMenuItem.Tag = toolStripButton;
        }
    }
}
