/* Stand-in for user32.dll's LoadCursor, which Mono lacks: built as libuser32.so beside Ardio.exe.
 * It returns the X11 font cursor that matches the IDC_ id asked for, created on a display
 * connection of its own that stays open, so the cursor stays valid for the program's windows. */
#include <stddef.h>

typedef struct _XDisplay Display;
extern Display *XOpenDisplay(const char *name);
extern unsigned long XCreateFontCursor(Display *display, unsigned int shape);
extern int XFlush(Display *display);

/* IDC_ ids and the X font cursor shapes (X11/cursorfont.h) that look like them. */
static const struct { int idc; unsigned int shape; } cursors[] = {
    { 32512, 68 },  /* IDC_ARROW: XC_left_ptr */
    { 32513, 152 }, /* IDC_IBEAM: XC_xterm */
    { 32514, 150 }, /* IDC_WAIT: XC_watch */
    { 32515, 34 },  /* IDC_CROSS: XC_crosshair */
    { 32516, 114 }, /* IDC_UPARROW: XC_sb_up_arrow */
    { 32642, 14 },  /* IDC_SIZENWSE: XC_bottom_right_corner */
    { 32643, 12 },  /* IDC_SIZENESW: XC_bottom_left_corner */
    { 32644, 108 }, /* IDC_SIZEWE: XC_sb_h_double_arrow */
    { 32645, 116 }, /* IDC_SIZENS: XC_sb_v_double_arrow */
    { 32646, 52 },  /* IDC_SIZEALL: XC_fleur */
    { 32648, 88 },  /* IDC_NO: XC_pirate */
    { 32649, 60 },  /* IDC_HAND: XC_hand2 */
    { 32650, 150 }, /* IDC_APPSTARTING: XC_watch */
    { 32651, 92 },  /* IDC_HELP: XC_question_arrow */
};

static Display *display;

void *LoadCursor(void *hInstance, int lpCursorName)
{
    size_t i;
    (void)hInstance;
    if (display == NULL && (display = XOpenDisplay(NULL)) == NULL)
        return NULL;
    for (i = 0; i < sizeof cursors / sizeof cursors[0]; i++) {
        if (cursors[i].idc == lpCursorName) {
            unsigned long cursor = XCreateFontCursor(display, cursors[i].shape);
            XFlush(display);
            return (void *)cursor;
        }
    }
    return NULL;
}
