/*
 * Stand-in for user32.dll (Windows) on Linux/Mono: the two calls AutoClosingMessageBox makes.
 *   FindWindow(className, windowName): the X11 window whose title (_NET_WM_NAME, else WM_NAME) is
 *     windowName, searched through all windows under the root (top-level ones first); className is
 *     ignored (the caller passes NULL).
 *   SendMessage(hwnd, WM_CLOSE, ...): asks that window to close the way a window manager does
 *     (ClientMessage WM_PROTOCOLS / WM_DELETE_WINDOW), which Mono's WinForms turns into WM_CLOSE.
 * Each call opens its own Display connection (it runs on a pool thread, not on Mono's X thread).
 * Built by src/BridaTra.csproj (target BuildUser32Stub) as libuser32.so beside the assembly, where Mono
 * finds it for DllImport("user32.dll").
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

#define WM_CLOSE 0x0010

static int has_title(Display *dpy, Window w, Atom net_wm_name, Atom utf8, const char *title)
{
    Atom type;
    int format, match = 0;
    unsigned long n, after;
    unsigned char *data = NULL;
    char *name = NULL;

    if (XGetWindowProperty(dpy, w, net_wm_name, 0, 65536, False, utf8, &type, &format, &n, &after,
                           &data) == Success && data != NULL) {
        match = type == utf8 && strlen(title) == n && memcmp(data, title, n) == 0;
        XFree(data);
        return match;
    }
    if (XFetchName(dpy, w, &name) && name != NULL) {
        match = strcmp(name, title) == 0;
        XFree(name);
    }
    return match;
}

static Window find_by_title(Display *dpy, Window w, Atom net_wm_name, Atom utf8, const char *title)
{
    Window root, parent, *children = NULL, found = 0;
    unsigned int n, i;

    if (!XQueryTree(dpy, w, &root, &parent, &children, &n))
        return 0;
    /* A window's own children first, so top-level windows win over controls (Mono titles those too). */
    for (i = 0; i < n && !found; i++)
        if (has_title(dpy, children[i], net_wm_name, utf8, title))
            found = children[i];
    for (i = 0; i < n && !found; i++)
        found = find_by_title(dpy, children[i], net_wm_name, utf8, title);
    if (children)
        XFree(children);
    return found;
}

intptr_t FindWindow(const char *className, const char *windowName)
{
    Display *dpy;
    Window found;

    (void)className;
    if (windowName == NULL || (dpy = XOpenDisplay(NULL)) == NULL)
        return 0;
    found = find_by_title(dpy, DefaultRootWindow(dpy), XInternAtom(dpy, "_NET_WM_NAME", False),
                          XInternAtom(dpy, "UTF8_STRING", False), windowName);
    XCloseDisplay(dpy);
    return (intptr_t)found;
}

intptr_t SendMessage(intptr_t hWnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    Display *dpy;
    XEvent ev;

    (void)wParam;
    (void)lParam;
    if (msg != WM_CLOSE || (dpy = XOpenDisplay(NULL)) == NULL)
        return 0;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hWnd;
    ev.xclient.message_type = XInternAtom(dpy, "WM_PROTOCOLS", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = (long)XInternAtom(dpy, "WM_DELETE_WINDOW", False);
    ev.xclient.data.l[1] = CurrentTime;
    XSendEvent(dpy, (Window)hWnd, False, NoEventMask, &ev);
    XCloseDisplay(dpy);
    return 0;
}
