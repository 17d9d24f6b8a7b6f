// Stand-in for Windows' user32.dll, kernel32.dll and the Win32 SciLexer.dll, for running the
// library under Mono on Linux. Each window handle gets a real Scintilla editor from Qt5's
// QScintilla, and each message is handed on to it. The editors live offscreen and do not paint.
// Scintilla's notifications are delivered back to the control as OCM_NOTIFY, as WinForms
// reflects Scintilla's WM_NOTIFY on Windows.
#include <Qsci/qsciscintillabase.h>
#include <QApplication>
#include <cstdint>
#include <cstdlib>
#include <dlfcn.h>
#include <map>

namespace {

// The library's ranges and structs: int positions, the Win32 layout.
struct CharacterRange { int Min; int Max; };
struct TextRange { CharacterRange Range; char *Text; };
struct TextToFind { CharacterRange SearchRange; const char *SearchPattern; CharacterRange FoundText; };

// Scintilla's own on 64-bit Linux: long positions.
struct SciCharacterRange { long cpMin; long cpMax; };
struct SciTextRange { SciCharacterRange chrg; char *lpstrText; };
struct SciTextToFind { SciCharacterRange chrg; const char *lpstrText; SciCharacterRange chrgText; };

// Scintilla's notification header, with its pointer-sized id; the rest as the library reads it.
struct NotifyHeader { void *HWndFrom; uintptr_t IdFrom; unsigned Code; };
struct SCNotification
{
	NotifyHeader nmhdr;
	int position, ch, modifiers, modificationType;
	const char *text;
	int length, linesAdded, message;
	intptr_t wParam, lParam;
	int line, foldLevelNow, foldLevelPrev;
};

const unsigned OCM_NOTIFY = 0x204E;
const unsigned SCN_STYLENEEDED = 2000, SCN_MODIFIED = 2008, SCN_MARGINCLICK = 2010, SCN_HOTSPOTCLICK = 2019;

std::map<void *, QsciScintillaBase *> editors;

// Calls System.Windows.Forms.XplatUI.SendMessage(hwnd, OCM_NOTIFY, 0, &notification) through
// the Mono embedding API of the running process.
void Deliver(void *hwnd, SCNotification notification)
{
	typedef void *(*ImageLoaded)(const char *);
	typedef void *(*ClassFromName)(void *, const char *, const char *);
	typedef void *(*MethodFromName)(void *, const char *, int);
	typedef void *(*RuntimeInvoke)(void *, void *, void **, void **);
	static void *sendMessage;
	static RuntimeInvoke invoke;

	if (!sendMessage)
	{
		ImageLoaded imageLoaded = (ImageLoaded)dlsym(RTLD_DEFAULT, "mono_image_loaded");
		void *image = imageLoaded ? imageLoaded("System.Windows.Forms") : nullptr;
		if (!image)
			return;
		void *xplatUI = ((ClassFromName)dlsym(RTLD_DEFAULT, "mono_class_from_name"))(image, "System.Windows.Forms", "XplatUI");
		sendMessage = ((MethodFromName)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name"))(xplatUI, "SendMessage", 4);
		invoke = (RuntimeInvoke)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	}

	notification.nmhdr.HWndFrom = hwnd;
	int msg = OCM_NOTIFY;
	void *wParam = nullptr;
	void *lParam = &notification;
	void *args[] = { &hwnd, &msg, &wParam, &lParam };
	void *exception = nullptr;
	invoke(sendMessage, nullptr, args, &exception);
}

SCNotification Notification(unsigned code, int position)
{
	SCNotification notification = {};
	notification.nmhdr.Code = code;
	notification.position = position;
	return notification;
}

QsciScintillaBase *Editor(void *hwnd)
{
	QsciScintillaBase *&editor = editors[hwnd];
	if (editor)
		return editor;

	editor = new QsciScintillaBase();
	QObject::connect(editor, &QsciScintillaBase::SCN_STYLENEEDED, [hwnd](int position)
	{
		Deliver(hwnd, Notification(SCN_STYLENEEDED, position));
	});
	QObject::connect(editor, &QsciScintillaBase::SCN_MODIFIED, [hwnd](int position, int modificationType, const char *text,
		int length, int linesAdded, int line, int foldLevelNow, int foldLevelPrev, int, int)
	{
		SCNotification notification = Notification(SCN_MODIFIED, position);
		notification.modificationType = modificationType;
		notification.text = text;
		notification.length = length;
		notification.linesAdded = linesAdded;
		notification.line = line;
		notification.foldLevelNow = foldLevelNow;
		notification.foldLevelPrev = foldLevelPrev;
		Deliver(hwnd, notification);
	});
	QObject::connect(editor, &QsciScintillaBase::SCN_MARGINCLICK, [hwnd](int position, int modifiers, int)
	{
		SCNotification notification = Notification(SCN_MARGINCLICK, position);
		notification.modifiers = modifiers;
		Deliver(hwnd, notification);
	});
	QObject::connect(editor, &QsciScintillaBase::SCN_HOTSPOTCLICK, [hwnd](int position, int modifiers)
	{
		SCNotification notification = Notification(SCN_HOTSPOTCLICK, position);
		notification.modifiers = modifiers;
		Deliver(hwnd, notification);
	});
	return editor;
}

}

extern "C" {

void *LoadLibrary(const char *)
{
	static int argc = 1;
	static char name[] = "SciLexer";
	static char *argv[] = { name, nullptr };

	if (!QApplication::instance())
	{
		setenv("QT_QPA_PLATFORM", "offscreen", 1);
		new QApplication(argc, argv);
	}
	return QApplication::instance();
}

int FreeLibrary(void *)
{
	return 1;
}

intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t wParam, intptr_t lParam)
{
	QsciScintillaBase *editor = Editor(hwnd);

	if (msg == QsciScintillaBase::SCI_GETTEXTRANGE)
	{
		TextRange *range = (TextRange *)lParam;
		SciTextRange sciRange = { { range->Range.Min, range->Range.Max }, range->Text };
		return editor->SendScintilla(msg, wParam, (void *)&sciRange);
	}
	if (msg == QsciScintillaBase::SCI_FINDTEXT)
	{
		TextToFind *find = (TextToFind *)lParam;
		SciTextToFind sciFind = { { find->SearchRange.Min, find->SearchRange.Max }, find->SearchPattern, { 0, 0 } };
		long result = editor->SendScintilla(msg, wParam, (void *)&sciFind);
		find->FoundText.Min = (int)sciFind.chrgText.cpMin;
		find->FoundText.Max = (int)sciFind.chrgText.cpMax;
		return result;
	}
	return editor->SendScintilla(msg, wParam, (long)lParam);
}

}
