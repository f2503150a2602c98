/* Stand-in for Windows' user32.dll, which Mono lacks: the two system-menu calls the library makes.
   GetSystemMenu hands back a menu handle for the window; EnableMenuItem keeps the item's state and
   returns its previous one. Built as libuser32.so, which Mono loads for "user32.dll". */
#include <stdint.h>

#define MAX_MENUS 256
#define MAX_ITEMS 16

struct menu {
    intptr_t window;
    int count;
    int ids[MAX_ITEMS];
    int states[MAX_ITEMS];
};

static struct menu menus[MAX_MENUS];
static int menu_count;

intptr_t GetSystemMenu(intptr_t window, int32_t revert)
{
    int i;
    for (i = 0; i < menu_count && menus[i].window != window; i++)
        ;
    if (i == menu_count) {
        if (menu_count == MAX_MENUS)
            return 0;
        menus[menu_count++].window = window;
    }
    if (revert) {
        menus[i].count = 0;
        return 0;
    }
    return i + 1;
}

int32_t EnableMenuItem(intptr_t handle, int32_t id, int32_t state)
{
    struct menu *menu;
    int i, previous;
    if (handle < 1 || handle > menu_count)
        return -1;
    menu = &menus[handle - 1];
    for (i = 0; i < menu->count && menu->ids[i] != id; i++)
        ;
    if (i == menu->count) {
        if (menu->count == MAX_ITEMS)
            return -1;
        menu->ids[menu->count] = id;
        menu->states[menu->count++] = 0;
    }
    previous = menu->states[i];
    menu->states[i] = state;
    return previous;
}
